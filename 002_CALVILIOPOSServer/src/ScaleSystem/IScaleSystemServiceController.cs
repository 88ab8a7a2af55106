/*
 * Declares a controller whose single operation launches the scale export process.
 */
namespace CALVILIO.POS.Server.ScaleSystem {
    public interface IScaleSystemServiceController {
        void LaunchExportProcess();
    }
}
