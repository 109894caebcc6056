// Stands in for DevExpress.XtraLayout.LayoutControl: a panel that places each control where its
// layout item says (inside the item, after the item's caption) and draws the captions and the
// frames of bordered groups.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraLayout
{
    public class LayoutControl : Panel, ISupportInitialize, IStyleController
    {
        private const int CaptionHeight = 22;
        private readonly List<KeyValuePair<Rectangle, string>> _captions = new List<KeyValuePair<Rectangle, string>>();
        private readonly List<Rectangle> _frames = new List<Rectangle>();

        public LayoutControlGroup Root { get; set; }

        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (Root == null) return;
            _captions.Clear();
            _frames.Clear();
            var indent = Root.EnableIndentsWithoutBorders == DefaultBoolean.True || Root.GroupBordersVisible ? 10 : 0;
            Arrange(Root, new Point(indent, indent));
            Invalidate();
        }

        private void Arrange(LayoutControlGroup group, Point origin)
        {
            foreach (var item in group.Items)
            {
                // Items keep the Location and Size they were given, while DevExpress's layout
                // resizes items so that together they fill the control.
                var bounds = new Rectangle(origin.X + item.Location.X, origin.Y + item.Location.Y, item.Size.Width, item.Size.Height);
                var showText = item.TextVisible && !string.IsNullOrEmpty(item.Text);
                switch (item)
                {
                    case LayoutControlGroup inner when inner.GroupBordersVisible:
                        _frames.Add(bounds);
                        if (showText) _captions.Add(new KeyValuePair<Rectangle, string>(new Rectangle(bounds.X + 4, bounds.Y, bounds.Width - 8, CaptionHeight), inner.Text));
                        Arrange(inner, new Point(bounds.X + inner.Padding.Left + 3, bounds.Y + CaptionHeight + inner.Padding.Top));
                        break;
                    case LayoutControlGroup inner:
                        Arrange(inner, bounds.Location);
                        break;
                    case LayoutControlItem controlItem when controlItem.Control != null:
                        var area = Rectangle.Inflate(bounds, -2, -2);
                        if (showText && item.TextLocation == Locations.Top)
                        {
                            _captions.Add(new KeyValuePair<Rectangle, string>(new Rectangle(area.X, area.Y, area.Width, item.TextSize.Height), item.Text));
                            area.Y += item.TextSize.Height + 4;
                            area.Height -= item.TextSize.Height + 4;
                        }
                        else if (showText)
                        {
                            _captions.Add(new KeyValuePair<Rectangle, string>(new Rectangle(area.X, area.Y, item.TextSize.Width, area.Height), item.Text));
                            area.X += item.TextSize.Width + 5;
                            area.Width -= item.TextSize.Width + 5;
                        }

                        controlItem.Control.Bounds = area;
                        break;
                    case SimpleLabelItem _ when showText:
                        _captions.Add(new KeyValuePair<Rectangle, string>(Rectangle.Inflate(bounds, -2, -2), item.Text));
                        break;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var frame in _frames)
            {
                e.Graphics.DrawRectangle(SystemPens.ControlDark, frame.X, frame.Y, frame.Width - 1, frame.Height - 1);
            }

            foreach (var caption in _captions)
            {
                TextRenderer.DrawText(e.Graphics, caption.Value, Font, caption.Key, ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak | TextFormatFlags.NoClipping);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            PerformLayout();
        }
    }

    /// <summary>
    /// This setting is only stored here, and this stub has no customization form; DevExpress lets
    /// users open one at run time to rearrange the layout.
    /// </summary>
    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }
}
