/*
 * Describes loading and saving one object of type T, tied to a file name.
 */
namespace CALVILIO.POS.Infrastructure.System
{
    public interface IObjectPersister<T>
    {
        string FileName { get; }

        T Load();

        void Save(T settings);
    }
}
