using System.Collections.Generic;
using System.Reflection;
using BrataRen.CityMerge.WorldArea;

namespace BrataRen.Framework.DataBinding.Core
{
    /// <summary>
    /// Holds the values that the bound views read, each under its path.
    /// </summary>
    public class Context
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Context(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public void SetValue(string path, object value)
        {
            _values[path] = value;
        }

        /// <summary>
        /// Stores the value under "&lt;worldType&gt;.&lt;path&gt;", for example "Second.player.curr_level".
        /// </summary>
        public void SetValue(string path, object value, WorldType worldType)
        {
            SetValue(worldType + "." + path, value);
        }

        public T GetValue<T>(string path)
        {
            return _values.TryGetValue(path, out var value) ? (T) value : default(T);
        }

        /// <summary>
        /// Sets "&lt;rootPath&gt;.&lt;name&gt;" for each public field and property of obj.
        /// </summary>
        public void LoadObjectIntoContext(string rootPath, object obj)
        {
            foreach (var field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                SetValue(rootPath + "." + field.Name, field.GetValue(obj));
            }

            foreach (var property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                SetValue(rootPath + "." + property.Name, property.GetValue(obj));
            }
        }

        /// <summary>
        /// Loads item i under "&lt;rootPath&gt;.i".
        /// </summary>
        public void LoadObjectsIntoContext(string rootPath, object[] objects)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                LoadObjectIntoContext(rootPath + "." + i, objects[i]);
            }
        }
    }
}
