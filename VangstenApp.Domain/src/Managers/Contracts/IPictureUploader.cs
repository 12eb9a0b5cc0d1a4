/*
 * Uploads a local picture to a URL at a maximum width, asynchronously returning a string.
 */
using System.Threading.Tasks;

namespace VangstenApp.Domain.Managers.Contracts
{
    public interface IPictureUploader
    {
        Task<string> ProcessAsync(string localUri, string url, int maxWidth);
    }
}
