/*
 * Starts a payment for a resource id and checks its result.
 */
namespace ralrarex.Panorama.Services
{
	public interface IPayService
	{
		void Pay(string id, int i);

		void CheckPayResult(string id);
	}
}
