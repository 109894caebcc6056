/*
 * Holds the object an auto plugin returns from ExecuteFromClient.
 */
namespace IMelroRen
{
	public interface IFAutoPluginResponse
	{
		object PluginResponse { get; }
	}
}
