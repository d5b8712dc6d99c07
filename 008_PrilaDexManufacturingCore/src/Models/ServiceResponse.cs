/*
 * Generic result wrapper that starts as a success with an empty message.
 */
namespace PrilaDex.Manufacturing.Core.Models
{
	public class ServiceResponse<T>
	{
		public bool IsSuccess { get; set; } = true;
		public string Message { get; set; } = string.Empty;
		public T Data { get; set; }
	}
}
