// Stands in for MetroFramework: the enums of namespace MetroFramework that SolveVan uses.
namespace MetroFramework
{
    public enum MetroLabelSize { Small, Medium, Tall }
    public enum MetroLabelWeight { Light, Regular, Bold }
    public enum MetroTextBoxSize { Small, Medium, Tall }
    public enum MetroButtonSize { Small, Medium, Tall }
    public enum MetroButtonWeight { Light, Regular, Bold }
    public enum MetroCheckBoxSize { Small, Medium, Tall }
    public enum MetroColorStyle { Default, White, Blue, Red }
    public enum MetroThemeStyle { Default, Light }
}
