using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Galsavel.Framework.Xml
{
    /// <summary>
    /// Dictionary of named XML elements mirrored into one root element, so the whole collection can
    /// be saved as a single document.
    /// </summary>
    public class XmlFileCollection : IDictionary<string, XElement>
    {
        #region Fields / Properties

        Dictionary<string, XElement> dict;

        /// <summary>
        /// Each entry appears under root as an element named after its key, wrapping the value;
        /// keys must therefore be valid XML names.
        /// </summary>
        XElement root;

        string rootName = "XmlFileCollection";

        #endregion Fields / Properties

        #region Constructor
        
        /// <summary>
        /// Creates a new XmlFileCollection.
        /// </summary>
        public XmlFileCollection()
        {
            this.dict = new Dictionary<string, XElement>();
            this.root = new XElement(rootName);
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Saves the XmlFileCollection to a file.
        /// </summary>
        /// <param name="file">path to file</param>
        /// <param name="safe">whether to save safely</param>
        public void Save(string file, bool safe=true)
        {
            XmlFile.SaveToFile(file, this.root, null, safe, false);
        }

        /// <summary>
        /// Loads the XmlFileCollection from a file.
        /// </summary>
        /// <param name="file">path to file</param>
        /// <param name="safe">whether to load safely</param>
        public void Load(string file, bool safe=true)
        {
            this.Load(XmlFile.LoadFromFile(file, safe));
        }

        /// <summary>
        /// Loads the XmlFileCollection from a loaded file.
        /// </summary>
        public void Load(XElement xml)
        {
            // Existing entries are cleared before the root name is checked, so a failed load still
            // leaves the collection empty.
            this.Clear();
            if (xml.Name != this.rootName)
            {
                throw new XmlFormatException(string.Format("Invalid root name '{0}' for XmlFileCollection, expected '{1}'.", xml.Name, this.rootName));
            }
            foreach (XElement ele in xml.Elements())
            {
                if(ele.HasElements)
                {
                    // Only the first child of each wrapper is kept, and a wrapper with no children
                    // loads as a null value.
                    this.Add(ele.Name.ToString(), ele.Elements().ElementAt(0));
                }
                else
                {
                    this.Add(ele.Name.ToString(), null);
                }
            }
        }
        #endregion Methods

        #region IDictionary

        /// <summary>
        /// Adds an element to the dictionary.
        /// </summary>
        public void Add(string key, XElement value)
        {
            // The dictionary is updated first, so a duplicate key throws before the XML tree is
            // changed.
            this.dict.Add(key, value);
            XElement xValue = new XElement(key);
            xValue.Add(value);
            this.root.Add(xValue);
            // An element that already has a parent (one just loaded) is added as a copy; the
            // dictionary keeps that copy, so edits to the entry are saved.
            this.dict[key] = xValue.Elements().FirstOrDefault();
        }

        /// <summary>
        /// Returns whether the dictionary contains the key.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return this.dict.ContainsKey(key);
        }

        /// <summary>
        /// Gets a collection of all of the keys in the dictionary.
        /// </summary>
        public ICollection<string> Keys
        {
            get { return this.dict.Keys; }
        }

        /// <summary>
        /// Removes an element with the key from the dictionary.
        /// </summary>
        public bool Remove(string key)
        {
            if (this.dict.Remove(key))
            {
                // Removes the first wrapper with this name, which stays in step with the
                // dictionary because keys are unique.
                this.root.Element(key).Remove();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the value associated with the key.
        /// </summary>
        public bool TryGetValue(string key, out XElement value)
        {
            return this.dict.TryGetValue(key, out value);
        }

        /// <summary>
        /// Gets all the values in this dictionary.
        /// </summary>
        public ICollection<XElement> Values
        {
            get { return this.dict.Values; }
        }

        /// <summary>
        /// Gets or sets the XElement with the given key.
        /// </summary>
        public XElement this[string key]
        {
            get
            {
                return this.dict[key];
            }
            set
            {
                // Replacing an entry moves its wrapper to the end of the saved document.
                if (this.dict.ContainsKey(key)) { this.Remove(key); }
                this.Add(key, value);
            }
        }

        /// <summary>
        /// Adds the item to the dictionary.
        /// </summary>
        public void Add(KeyValuePair<string, XElement> item)
        {
            this.Add(item.Key, item.Value);
        }

        /// <summary>
        /// Removes all entries from the dictionary.
        /// </summary>
        public void Clear()
        {
            this.dict.Clear();
            // RemoveAll clears attributes as well as children, leaving only the root name.
            this.root.RemoveAll();
        }

        /// <summary>
        /// Gets whether this dictionary contains the KeyValuePair.
        /// </summary>
        public bool Contains(KeyValuePair<string, XElement> item)
        {
            // Compares against the dictionary, so the element has to be the same instance, not
            // just equal XML.
            return this.dict.Contains(item);
        }

        /// <summary>
        /// Copies this dictionary to an array.
        /// </summary>
        public void CopyTo(KeyValuePair<string, XElement>[] array, int arrayIndex)
        {
            foreach (KeyValuePair<string, XElement> kvp in this.dict)
            {
                array[arrayIndex++] = kvp;
            }
        }

        /// <summary>
        /// Gets the number of entries in the dictionary;
        /// </summary>
        public int Count
        {
            get { return this.dict.Count; }
        }

        /// <summary>
        /// Gets whether the dictionary is readonly (false).
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the specified item from the dictionary.
        /// </summary>
        public bool Remove(KeyValuePair<string, XElement> item)
        {
            // Removes by key alone, regardless of whether the value matches.
            return this.Remove(item.Key);
        }

        /// <summary>
        /// Gets a typed enumerator.
        /// </summary>
        public IEnumerator<KeyValuePair<string, XElement>> GetEnumerator()
        {
            return this.dict.GetEnumerator();
        }

        /// <summary>
        /// Gets an untyped enumerator.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.dict.GetEnumerator();
        }
        #endregion IDictionary
    }
}
