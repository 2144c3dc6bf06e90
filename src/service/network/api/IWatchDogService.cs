/*
 * Start and stop calls only, with no arguments or results.
 */
namespace com.telrania.dice.legends.service.network.api
{
    public interface IWatchDogService
    {
        void Start();
        void Stop();
    }
}
