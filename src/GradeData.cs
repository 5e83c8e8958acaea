/// <summary>
/// A row of the Grade form.
/// </summary>
public class GradeData
{
    /// <summary>
    /// Experience needed to leave this grade.
    /// </summary>
    public int empvalue;
}
