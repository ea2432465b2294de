/*
 * Keeps one keyed entry as a JSON token for serialization and, after ToValue, as a typed object;
 * ToToken copies that object back.
 */
using Newtonsoft.Json.Linq;
using System.ComponentModel;

namespace Misc
{
  public class KeyValueCell : INotifyPropertyChanged
  {
    public string Key { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public object Value { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public bool IsConverted { get; set; }

    /// <summary>
    /// Only Token is serialized, under the name "Value", so changes to Value are saved only after
    /// ToToken.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("Value")]
    public JToken Token { get; set; }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    public override string ToString()
    {
      return "[" + Key + "]=" + Newtonsoft.Json.JsonConvert.SerializeObject(Value);
    }

    public void ToValue<T>()
    {
      IsConverted = true;
      // IsConverted is set even with no Token, leaving Value unchanged.
      if (Token is null)
      {
        return;
      }
      Value = Token.ToObject<T>();
    }

    public void ToValue(System.Type type)
    {
      IsConverted = true;
      if (Token is null)
      {
        return;
      }
      Value = Token.ToObject(type);
    }

    public void ToToken()
    {
      // A cell that was never read keeps the token it was loaded with.
      if (!IsConverted) return;
      Token = Value is null ? JValue.CreateNull() : JToken.FromObject(Value);
    }

  }
}
