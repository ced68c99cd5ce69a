namespace eInvoice.Abstractions.Interfaces;

/// <summary>
/// Not very common but clean way to handle error within a function apart from throwing an exception.
/// </summary>
/// <typeparam name="T"></typeparam>
public class Result<T>
{
    /// <summary>
    /// True if no error has occurred.
    /// </summary>
    public bool IsSuccess { get; }

    /// <summary>
    /// Flag to check, if an error occured.
    /// </summary>
    public bool IsFailure => !IsSuccess;

    /// <summary>
    /// Value of the result. Set if IsSuccess is true.
    /// </summary>
    public T Value { get; }

    /// <summary>
    /// Error message. Set if IsSuccess is false.
    /// </summary>
    public string ErrorMessage { get; }

    /// <summary>
    /// The constructor is private, so a Result is only created through Success or Failure.
    /// </summary>
    private Result(bool isSuccess, T value, string errorMessage)
    {
        IsSuccess = isSuccess;
        Value = value;
        ErrorMessage = errorMessage;
    }

    /// <summary>
    /// Create Result specifying success
    /// </summary>
    public static Result<T> Success(T value) => new Result<T>(true, value, string.Empty);

    /// <summary>
    /// Create Result specifying an error.
    /// </summary>
    public static Result<T> Failure(string errorMessage) => new Result<T>(false, default(T), errorMessage);
}

/// <summary>
/// Result of an operation that has no value: success, or failure with a message.
/// </summary>
public class Result
{
    public bool IsSuccess { get; }
    public bool IsFailure => !IsSuccess;
    public string ErrorMessage { get; }

    private Result(bool isSuccess, string errorMessage)
    {
        IsSuccess = isSuccess;
        ErrorMessage = errorMessage;
    }

    public static Result Success() => new Result(true, string.Empty);

    public static Result Failure(string errorMessage) => new Result(false, errorMessage);
}
