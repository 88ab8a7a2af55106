using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

namespace CALVILIO.POS.Infrastructure.System.Impl
{
    /// <summary>
    /// Implements a generic object that allows to store and maintain an object in a XMl file.
    /// </summary>
    /// <typeparam name="T">Object type to manage</typeparam>
    public abstract class ObjectPersister<T> : IObjectPersister<T>
        where T:new()
    {
        private readonly string filename;
 
        #region Constructor(s)

        /// <summary>
        /// The path is kept as given; a relative path resolves against the current directory at
        /// each Load or Save.
        /// </summary>
        protected ObjectPersister(string filename) 
        {
            this.filename = filename;
        }

        #endregion

        #region IObjectPersister implementation
        
        public string FileName
        {
            get { return filename; }
        }

        /// <summary>
        /// Return the last saved value into Xml file.
        /// Return the default value if the file doesn't exist.
        /// Throws exception if the file exist but the object isn't from the expected object type.
        /// </summary>
        /// <returns>An object of type T</returns>
        public virtual T Load()
        {
            // default(T) is null for reference types, so a missing file yields new T() with its
            // constructor defaults; value types get default(T).
            if (!File.Exists(filename))
                return default(T) != null ? default(T) : new T();
            using (FileStream stream = File.OpenRead(filename))
            {
                // Deserialize throws InvalidOperationException when the file holds XML that does
                // not match T.
                XmlSerializer xs = new XmlSerializer(typeof(T));
                return (T)xs.Deserialize(stream);
            }
        }

        /// <summary>
        /// Store the object into XML file.
        /// The existing values will be replaced.
        /// </summary>
        /// <param name="settings">Object to save</param>
        public virtual void Save(T settings)
        {
            // File.Create truncates an existing file first, so a failure during Serialize leaves a
            // partial file that Load cannot read back.
            using (FileStream stream = File.Create(filename))
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                xs.Serialize(stream, settings);
            }
        }

        #endregion

    }
}
