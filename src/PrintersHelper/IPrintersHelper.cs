/*
 * Contract for listing installed printers, with a blocking and a task-based variant.
 */
namespace PrintersHelper
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IPrintersHelper
    {
        List<IPrinter> GetInstalledPrinters();
        Task<List<IPrinter>> GetInstalledPrintersAsync();


    }
}
