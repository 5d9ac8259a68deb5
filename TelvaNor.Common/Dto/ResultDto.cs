namespace TelvaNor.Common.Dto
{
    /// <summary>
    /// Answer of the app API: whether the call succeeded and a message for the user.
    /// </summary>
    public class ResultDto
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
    }

    public class ResultDto<T> : ResultDto
    {
        public T Data { get; set; }
    }
}
