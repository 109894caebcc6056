// Stands in for DevExpress.Utils.AppearanceObject and AppearanceOptions: the font and back colour a
// control paints with; a value takes effect on the owning control once its Use... option is set.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        private readonly Control _owner;
        private Font _font;
        private Color _backColor;

        public AppearanceObject(Control owner = null)
        {
            _owner = owner;
            Options = new AppearanceOptions(this);
        }

        public AppearanceOptions Options { get; }

        public Font Font { get => _font; set { _font = value; Apply(); } }

        public Color BackColor { get => _backColor; set { _backColor = value; Apply(); } }

        internal void Apply()
        {
            if (_owner == null) return;
            if (Options.UseFont && _font != null) _owner.Font = _font;
            if (Options.UseBackColor) _owner.BackColor = _backColor;
        }
    }

    public class AppearanceOptions
    {
        private readonly AppearanceObject _appearance;
        private bool _useFont, _useBackColor;

        public AppearanceOptions(AppearanceObject appearance)
        {
            _appearance = appearance;
        }

        public bool UseFont { get => _useFont; set { _useFont = value; _appearance.Apply(); } }

        public bool UseBackColor { get => _useBackColor; set { _useBackColor = value; _appearance.Apply(); } }
    }
}
