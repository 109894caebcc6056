/*
 * Builds a WinForms input form from the properties of TClass that carry DynamicFormAttribute, and
 * keeps each created control keyed by the property's MemberInfo. RenderDynamicForm is the usual
 * entry point: it reads the attributes, adds one labelled group per property to a FlowLayoutPanel
 * and fills a new DynamicForm. Afterwards callers look controls up with property lambdas such as x
 * => x.Name, which the members reduce to a MemberInfo, and read the typed-in text back through
 * ResultDict or Result. Several members rebuild lambda expressions from the stored MemberInfos, so
 * any returned key is a fresh expression object rather than the one passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils.Extensions;
using DevExpress.XtraEditors;
using PritaRen;

namespace FennoTra.DynamicForm
{
    /// <summary>
    /// Acts both as a dictionary of controls keyed by property lambdas and as its own enumerator
    /// over those pairs.
    /// </summary>
    public class DynamicForm<TClass> : IDictionary<Expression<Func<TClass, object>>, Control>, IEnumerator<KeyValuePair<Expression<Func<TClass, object>>, Control>>, IEnumerator where TClass : class
    {
        /// <summary>
        /// Keyed by MemberInfo rather than by expression, so two separately written lambdas for the
        /// same property hit the same entry.
        /// </summary>
        private readonly Dictionary<MemberInfo, Control> _controls = new Dictionary<MemberInfo, Control>();

        public DynamicForm(bool isReadOnly = false)
        {
            IsReadOnly = isReadOnly;
        }

        public int Count => Keys.Count == Values.Count ? Keys.Count : -1;

        public bool IsReadOnly { get; }

        /// <summary>
        /// A new list is rebuilt from the stored members on every read, so adding to or removing
        /// from the returned collection never changes the form.
        /// </summary>
        public ICollection<Expression<Func<TClass, object>>> Keys
        {
            get
            {
                var keys = new List<Expression<Func<TClass, object>>>();
                _controls.Keys.ForEach(m => keys.Add(ExpressionHelper.GetExpression<TClass, object>(m)));
                return keys;
            }
        }

        /// <summary>
        /// Maps each key to its control's Text, with an empty string when the stored control is
        /// null.
        /// </summary>
        public Dictionary<Expression<Func<TClass, object>>, object> ResultDict => Keys.ToDictionary(
            dynamicFormKey => dynamicFormKey,
            dynamicFormKey => (object)(this[dynamicFormKey]?.Text ?? string.Empty));

        /// <summary>
        /// Copies each control's text into a new TClass by property name, skipping keys whose
        /// member cannot be resolved.
        /// </summary>
        public TClass Result
        {
            get
            {
                // Needs a public parameterless constructor on TClass; otherwise this throws.
                var result = Activator.CreateInstance<TClass>();
                var resultType = result.GetType();
                foreach (var key in Keys)
                {
                    var keyInfo = key.GetMemberInfoFromExpression();
                    if (keyInfo == null || keyInfo.Name == null) continue;
                    // The text is assigned as a string, so a property whose type cannot hold a
                    // string makes SetValue throw; a name with no public property is skipped by
                    // the null check.
                    resultType.GetProperty(keyInfo.Name)?.SetValue(result, this[key]?.Text);
                }
                return result;
            }
        }

        public ICollection<Control> Values => _controls.Values;

        /// <summary>
        /// RenderDynamicForm stores the attribute's Optional flag in Tag, so this keeps the
        /// required controls; a Tag that is not a bool reads as null and is left out.
        /// </summary>
        public List<Control> NonOptionalValues =>
            _controls.Select((pair, i) => pair.Value).TakeNotNull().Where(control => control.Tag as bool? == false)
                .ToList();

        public bool TryGetValue(Expression<Func<TClass, object>> key, out Control value)
        {
            // The Convert wrapper appears when a value-type property is boxed to object. A body
            // that is neither a member access nor unary throws InvalidCastException. An unknown
            // member gives false.
            var memberExpression = key.Body as MemberExpression ?? ((UnaryExpression)key.Body).Operand as MemberExpression;
            if (memberExpression != null)
            {
                return _controls.TryGetValue(memberExpression.Member, out value);
            }

            value = null;
            return false;
        }

        public Control this[Expression<Func<TClass, object>> key]
        {
            get
            {
                // Unlike TryGetValue, an unknown member makes the dictionary indexer throw
                // KeyNotFoundException; a key that is not a member access returns null.
                var memberExpression = key.Body as MemberExpression ?? ((UnaryExpression)key.Body).Operand as MemberExpression;
                if (memberExpression != null)
                {
                    return _controls[memberExpression.Member];
                }

                return null;
            }
            // Adds or replaces the control for the member; a key that is not a member access is
            // ignored without error.
            set
            {
                var memberExpression = key.Body as MemberExpression ?? ((UnaryExpression)key.Body).Operand as MemberExpression;
                if (memberExpression != null)
                {
                    _controls[memberExpression.Member] = value;
                }
            }
        }

        public bool ContainsKey(Expression<Func<TClass, object>> key)
        {
            return TryGetValue(key, out _);
        }

        /// <summary>
        /// A second Add for the same member makes Dictionary.Add throw ArgumentException; a key
        /// that is not a member access is ignored.
        /// </summary>
        public void Add(Expression<Func<TClass, object>> key, Control value)
        {
            var memberExpression = key.Body as MemberExpression ?? ((UnaryExpression)key.Body).Operand as MemberExpression;
            if (memberExpression != null)
            {
                Keys.Remove(key);
                _controls.Add(memberExpression.Member, value);
            }
        }

        public void Add(KeyValuePair<Expression<Func<TClass, object>>, Control> item)
        {
            Add(item.Key, item.Value);
        }

        public bool Remove(Expression<Func<TClass, object>> key)
        {
            var memberExpression = key.Body as MemberExpression ?? ((UnaryExpression)key.Body).Operand as MemberExpression;
            if (memberExpression != null)
            {
                Keys.Remove(key);
                _controls.Remove(memberExpression.Member);
            }

            return true;
        }

        public bool Remove(KeyValuePair<Expression<Func<TClass, object>>, Control> item)
        {
            return Remove(item.Key);
        }

        /// <summary>
        /// Builds a snapshot list, so the form can be changed while the caller enumerates without
        /// invalidating the enumerator.
        /// </summary>
        public IEnumerator<KeyValuePair<Expression<Func<TClass, object>>, Control>> GetEnumerator()
        {
            var pairs = new List<KeyValuePair<Expression<Func<TClass, object>>, Control>>();
            _controls.ForEach(pair =>
            {
                // Keys are rebuilt by looking up a property of the same name on TClass; a stored
                // member with no such property yields a null key.
                var property = typeof(TClass).GetProperty(pair.Key.Name);
                var expression = property == null ? null : ExpressionHelper.GetExpression<TClass, object>(property);
                var keyValuePair = new KeyValuePair<Expression<Func<TClass, object>>, Control>(expression, pair.Value);
                pairs.Add(keyValuePair);
            });
            return pairs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Clear()
        {
            _controls.Clear();
        }

        public bool Contains(KeyValuePair<Expression<Func<TClass, object>>, Control> item)
        {
            var memberExpression = item.Key.Body as MemberExpression ?? ((UnaryExpression)item.Key.Body).Operand as MemberExpression;

            // Keys match by member, while controls must be the same instance, because Control does
            // not override equality.
            return memberExpression != null && _controls.TryGetValue(memberExpression.Member, out var control) &&
                   control == item.Value;
        }

        /// <summary>
        /// Writes from index onward with no size check of its own, so a short array throws
        /// IndexOutOfRangeException partway through.
        /// </summary>
        public void CopyTo(KeyValuePair<Expression<Func<TClass, object>>, Control>[] array, int index)
        {
            foreach (var pair in _controls)
            {
                array[index++] = new KeyValuePair<Expression<Func<TClass, object>>, Control>(
                    ExpressionHelper.GetExpression<TClass, object>(pair.Key), pair.Value);
            }
        }

        /// <summary>
        /// Renders only properties with DynamicFormAttribute, in the order that GetProperties
        /// returns them.
        /// </summary>
        public static DynamicForm<TClass> RenderDynamicForm(FlowLayoutPanel panelControl)
        {
            var result = new DynamicForm<TClass>();
            // Counted in advance because DropDownIndex choices run from 1 to this count, e.g.
            // three attributed properties give the items "1", "2" and "3".
            var dynamicControlsCount = typeof(TClass).GetProperties()
                .Count(p => p.GetAttribute<DynamicFormAttribute>() != null);

            foreach (var propertyInfo in typeof(TClass).GetProperties())
            {
                var attribute = propertyInfo.GetAttribute<DynamicFormAttribute>();
                if (attribute == null) continue;

                // The label text comes from DisplayName first, then Display.Name, then the bare
                // property name.
                var labelText = propertyInfo.GetAttribute<System.ComponentModel.DisplayNameAttribute>()?.DisplayName ??
                                propertyInfo.GetAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>()
                                    ?.Name ?? propertyInfo.Name;

                // Required fields get a leading "*"; optional ones get no prefix.
                var label = new LabelControl { Text = (attribute.Optional ? "" : "*") + labelText, ImageAlignToText = ImageAlignToText.LeftCenter };

                Control control = null;
                switch (attribute.ControlType)
                {
                    case ControlType.DropDownIndex:

                        var dropDown = new ComboBoxEdit();
                        control = dropDown;

                        dropDown.Properties.Items.AddRange(Enumerable.Range(1, dynamicControlsCount).Select(e => e.ToString()).ToCollection());
                        break;
                    // These control types create no control, so their properties get no group and
                    // no entry in the result.
                    case ControlType.DropDown:
                        break;
                    case ControlType.TextInput:
                        break;
                    case ControlType.NumberInput:
                        break;
                    case ControlType.RadioButton:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                if (control != null)
                {
                    // Read back by NonOptionalValues to tell required controls from optional ones.
                    control.Tag = attribute.Optional;

                    // The group is 10 wider than the wider of label and control and twice their
                    // combined height, e.g. label 75x13 and control 100x20 give 110x66.
                    var groupControl = new GroupControl
                    {
                        Size = new Size((label.Width > control.Width ? label.Width : control.Width) + 10,
                            (label.Height + control.Height) * 2)
                    };
                    groupControl.Controls.Add(label);
                    // Offsets are measured from the group's own Location; with a label height of
                    // 13 the label sits at y 19 and the control at y 32.
                    label.Location = new Point(groupControl.Location.X + 5,
                        groupControl.Location.Y + (int)(label.Size.Height * 1.5));

                    groupControl.Controls.Add(control);
                    control.Location = new Point(groupControl.Location.X + 5,
                        groupControl.Location.Y + (int)(label.Size.Height * 2.5));
                    
                    panelControl.Controls.Add(groupControl);

                    // Only properties that produced a control are registered, so Count can be
                    // lower than the number of attributed properties.
                    result.Add(ExpressionHelper.GetExpression<TClass, object>(propertyInfo), control);
                }
            }

            return result;
        }

        public void Dispose()
        {
            _controls.Clear();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Used only when the form itself serves as the enumerator; foreach goes through
        /// GetEnumerator instead.
        /// </summary>
        public bool MoveNext()
        {
            _position++;
            return (_position < (_controls.Count));
        }

        public void Reset()
        {
            _position = -1;
        }

        /// <summary>
        /// ElementAt walks a freshly built snapshot from GetEnumerator, so each read costs a pass
        /// over all entries.
        /// </summary>
        public KeyValuePair<Expression<Func<TClass, object>>, Control> Current => this.ElementAt(_position);

        object IEnumerator.Current => Current;
        /// <summary>
        /// Starts at -1 so that the first MoveNext moves to index 0.
        /// </summary>
        private int _position = -1;
    }

    /// <summary>
    /// Marks a property for RenderDynamicForm and sets whether it is required and which control it
    /// gets.
    /// </summary>
    public class DynamicFormAttribute : Attribute
    {
        public int LineIndex { get; }
        public bool Optional { get; set; }
        public ControlType ControlType { get; set; }

        /// <summary>
        /// CallerLineNumber fills lineIndex with the source line of the attribute use unless a
        /// value is passed. Note that the default DropDown type renders no control.
        /// </summary>
        public DynamicFormAttribute([System.Runtime.CompilerServices.CallerLineNumber] int lineIndex = 0,
            bool optional = false, ControlType controlType = ControlType.DropDown)
        {
            LineIndex = lineIndex;
            Optional = optional;
            ControlType = controlType;
        }
    }
}
