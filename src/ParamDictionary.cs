/*
 * Holds named settings as key/value cells persisted to a JSON file. The constructor loads the
 * file, and every effective change through SetValue raises ValueChanged and rewrites the file.
 * GetValue reads cells, calling the cell's ToValue first when the cell is not marked converted,
 * and adds missing keys with their default in memory only. SetBinding links a property of an
 * INotifyPropertyChanged object to a key in both directions through these same calls.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

namespace Misc
{
    /// <summary>
    /// 序列化参数数据类
    /// </summary>
    public class ParamDictionary
    {
        /// <summary>
        /// The file is read at construction and rewritten by Save; a relative path resolves against
        /// the current directory.
        /// </summary>
        private string path;
        /// <summary>
        /// A new key always saves and raises ValueChanged; an existing key does so only when the
        /// value differs by object.Equals, so repeating a value changes nothing on disk.
        /// </summary>
        public void SetValue(string key, object value)
        {
            var cell = cells.Find(c => c.Key == key);
            if (cell == null)
            {
                cell = new KeyValueCell() { Key = key, Value = value };
                cell.IsConverted = true;
                cells.Add(cell);
                if (ValueChanged != null) ValueChanged(this, new ParamDictionaryValueChangedEventArgs() { Key = key, Value = value });
                this.Save();
            }
            else
            {
                cell.IsConverted = true;
                if (!object.Equals(cell.Value, value))
                {
                    cell.Value = value;
                    if (ValueChanged != null) ValueChanged(this, new ParamDictionaryValueChangedEventArgs() { Key = key, Value = value });
                    this.Save();
                }
            }
        }
        public T GetValue<T>(string key)
        {
            return this.GetValue<T>(key, default(T));
        }

        /// <summary>
        /// A missing key is added with defaultValue and marked converted, but it is neither saved
        /// nor announced; it reaches the file on the next Save.
        /// </summary>
        public object GetValue(Type type, string key,object defaultValue)
        {
            KeyValueCell cell = cells.Find(c => c.Key == key);
            if (cell == null)
            {
                cell = new KeyValueCell() { Key = key, Value = defaultValue };
                cell.IsConverted = true;
                cells.Add(cell);
                return cell.Value;
            }
            else
            {
                if (cell.IsConverted)
                    return cell.Value;
                else
                {
                    cell.ToValue(type);
                    return cell.Value;
                }
            }
        }
        /// <summary>
        /// Unlike the overload that takes a default, a missing key returns null and adds nothing.
        /// </summary>
        public object GetValue(Type type, string key)
        {
            KeyValueCell cell = cells.Find(c => c.Key == key);
            if (cell == null)
            {
                return null;
            }
            else
            {
                if (cell.IsConverted)
                    return cell.Value;
                else
                {
                    cell.ToValue(type);
                    return cell.Value;
                }
            }
        }
        public T GetValue<T>(string key, T defaultValue)
        {
            KeyValueCell cell = cells.Find(c => c.Key == key);
            if (cell == null)
            {
                cell = new KeyValueCell() { Key = key, Value = defaultValue };
                cell.IsConverted = true;
                cells.Add(cell);
                return (T)cell.Value;
            }
            else
            {
                // The cast throws when the stored value is not a T.
                if (cell.IsConverted)
                    return (T)cell.Value;
                else
                {
                    cell.ToValue<T>();
                    return (T)cell.Value;
                }
            }

        }

        public void SetBinding<T>(INotifyPropertyChanged target, string propertyName, T defaultValue)
        {
            this.SetBinding<T>(target, propertyName, propertyName, defaultValue);
        }

        public void SetBinding<T>(INotifyPropertyChanged target, string propertyName, string key, T defaultValue)
        {
            Type t = target.GetType();
            PropertyInfo pi_t = t.GetProperty(propertyName);

            // The property is looked up by name, and the call does nothing if the target type
            // lacks it.
            if (pi_t == null) return;

            object val = this.GetValue<T>(key, defaultValue);
            // The stored value, or defaultValue stored now, is pushed into the target first so
            // both sides start out equal.
            pi_t.SetValue(target, val);   //首先同步数值
            // Target changes flow into SetValue; because SetValue ignores equal values, the echo
            // when ValueChanged writes back into the target stops there instead of looping.
            target.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == propertyName)
                {
                    object v = pi_t.GetValue(target);
                    this.SetValue(key, v);
                }
            };

            // Changes to this key from any source are copied into the target property; each call
            // to SetBinding adds another pair of handlers.
            this.ValueChanged += (s, e) =>
            {
                if (e.Key == key)
                {
                    pi_t.SetValue(target, e.Value);
                }
            };
        }
        public event UiParamDictionaryValueChangedHandler ValueChanged;
        /// <summary>
        /// Created before the constructor body runs, so Load can replace it, and an absent or
        /// unreadable file leaves it empty.
        /// </summary>
        private List<KeyValueCell> cells = new List<KeyValueCell>();
        public ParamDictionary(string path = "layout/paramDict.json")
        {
            this.path = path;
            this.Load();
        }
        private void Load()
        {
            // A missing file, unreadable content or a null result keeps the current cells, and
            // errors are swallowed.
            if (!File.Exists(path)) return;
            try
            {
                var str = File.ReadAllText(path);
                var d = JsonConvert.DeserializeObject<List<KeyValueCell>>(str);
                if (d != null) this.cells = d;
            }
            catch (Exception)
            {

            }
        }
        public void Save()
        {
            // Each cell converts to its serialized form first; a cell that throws is skipped so
            // the others are still saved.
            foreach (KeyValueCell cell in this.cells)
            {
                try { cell.ToToken(); }
                catch (Exception) { }
            }
            try
            {
                var str = JsonConvert.SerializeObject(this.cells, Formatting.Indented);
                // The folder is created when needed, and write errors are swallowed.
                var dir = Path.GetDirectoryName(this.path);
                if (!string.IsNullOrEmpty(dir))
                {
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                }
                File.WriteAllText(path, str);
            }
            catch (Exception) { }
        }
    }

    public class ParamDictionaryValueChangedEventArgs : EventArgs
    {
        public string Key;
        public object Value;
    }
}
