/*
 * The path is rebuilt from ISystemEnvironment.ApplicationLocation on every call, so it follows
 * whatever that environment reports, and nothing checks that the folder exists. For example,
 * C:\App gives C:\App\Images.
 */
using System.IO;

namespace CALVILIO.POS.Infrastructure.System
{
    public interface IImageBasePathProvider
    {
        string GetSampleImageBasePath();
    }
}

namespace CALVILIO.POS.Infrastructure.System.Impl
{
    /// <summary>The sample images sit in the "Images" folder beside the application.</summary>
    public class ImageBasePathProvider : IImageBasePathProvider
    {
        private readonly ISystemEnvironment environment;

        public ImageBasePathProvider(ISystemEnvironment environment)
        {
            this.environment = environment;
        }

        public string GetSampleImageBasePath()
        {
            return Path.Combine(environment.ApplicationLocation, "Images");
        }
    }
}
