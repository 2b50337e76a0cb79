// The keychain: values that outlive the app's own settings, read and written by item name. The device's
// keychain is a device service; here it is the plainest working store on this machine, a file for each item
// beside the app's settings (FileKeychain).
namespace Selbenix.M_Keychain
{
    using System.IO;
    using UnityEngine;

    public static class Keychain
    {
        private static readonly IKeychain storage = new FileKeychain();

        public static string read(KeychainItem _item)
        {
            return storage.read(_item.ToString());
        }

        public static bool write(KeychainItem _item, string _value)
        {
            return storage.write(_item.ToString(), _value);
        }

        public static void delete(KeychainItem _item)
        {
            storage.delete(_item.ToString());
        }
    }

    /// <summary>
    /// Keeps each name/value as a file named after the key in the keychain folder under the persistent data path
    /// </summary>
    public class FileKeychain : IKeychain
    {
        private string pathOf(string _key)
        {
            return Path.Combine(Application.persistentDataPath, "keychain", _key);
        }

        public string read(string _key)
        {
            return File.Exists(pathOf(_key)) ? File.ReadAllText(pathOf(_key)) : string.Empty;
        }

        public bool write(string _key, string _value)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(pathOf(_key)));
            File.WriteAllText(pathOf(_key), _value);
            return true;
        }

        public void delete(string _key)
        {
            if (File.Exists(pathOf(_key))) File.Delete(pathOf(_key));
        }
    }
}
