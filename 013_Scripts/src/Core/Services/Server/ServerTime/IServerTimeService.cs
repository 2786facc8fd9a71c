/*
 * Gives Unix time as a double, read locally or awaited asynchronously.
 */
using System.Threading.Tasks;

namespace CyveVik.Core.Services.Server.ServerTime
{
    public interface IServerTimeService
    {
        double GetLocalUnixTime();

        Task<double> GetUnixTime();
    }
}
