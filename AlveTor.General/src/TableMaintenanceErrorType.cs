using System;

namespace AlveTor.General
{
    /// <summary>
    /// Values other than NoError are negative; UnknownProblem covers any other server exception.
    /// </summary>
    public enum TableMaintenanceErrorType
    {
        NoError = 0,
        RowNoLongerExists = -1,             // Exception on SQL server or can be set manually
        TimestampValuesDoNotMatch = -2,     // Exception on SQL server or can be set manually
        DuplicateKeyViolation = -3,         // Can be set manually
        // Other errors: exception on SQL server
        UnknownProblem = -50
    }

}
