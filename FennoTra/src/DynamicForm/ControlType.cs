namespace FennoTra.DynamicForm
{
    /// <summary>
    /// The input control DynamicForm builds for a property marked with DynamicFormAttribute.
    /// </summary>
    public enum ControlType
    {
        DropDown,
        DropDownIndex,
        TextInput,
        NumberInput,
        RadioButton
    }
}
