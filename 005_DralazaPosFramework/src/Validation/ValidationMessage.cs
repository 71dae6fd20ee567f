namespace Dralaza.Pos.Framework.Validation
{
    /// <summary>
    /// The texts that validators put beside a field name.
    /// </summary>
    public static class ValidationMessage
    {
        public static string Required() => "Required";

        public static string LongerThan(int max) => $"Can not be longer than {max} characters";

        public static string LessThan(int min) => $"Can not be less than {min}";
    }
}
