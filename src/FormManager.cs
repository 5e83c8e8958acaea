/// <summary>
/// Loads each game data form into its table class by form name.
/// </summary>
public static class FormManager
{
    public static void ReadFroms()
    {
        GradeValue.ReadFrom("Grade");
        LanguageC.ReadForm("Language");
        TaskC.ReadForm("Task");
        ShopMonery.ReadForm("ShopMonery");
        AIData.ReadForm("AIConfig");
    }
}
