/*
 * Kinds of problem report: general, update, automatic or feedback.
 */
namespace Planet.Enums.View
{
    public enum ProblemReportType
    {
        General,
        Update,
        Auto,
        Feedback
    }
}
