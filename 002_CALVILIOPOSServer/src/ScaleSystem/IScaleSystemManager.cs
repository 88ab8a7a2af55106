/*
 * Declares a scale system manager with Start and Stop operations.
 */
namespace CALVILIO.POS.Server.ScaleSystem {
    public interface IScaleSystemManager {
        void Start();

        void Stop();
    }
}
