/*
 * Reads and writes boolean flags under string keys.
 */
namespace BrataRen.Framework.Services.Database
{
    public interface IDataStore
    {
        bool GetBool(string key);

        void SetBool(string key, bool value);
    }
}
