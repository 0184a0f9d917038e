namespace PrivoRo.Utilities.Enum
{
    // Plain int constants, not enums: the business layer assigns them to int properties without a cast.
    public static class WebServiceResponseType
    {
        public const int Failure = 0;
    }

    public static class WebserviceErrorCodeType
    {
        public const int RuntimeError = 101;
        public const int CustomErrorMessage = 102;
    }
}
