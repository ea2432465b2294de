/*
 * Handler signature for a change event that carries ParamDictionaryValueChangedEventArgs.
 */
namespace Misc
{
    public delegate void UiParamDictionaryValueChangedHandler(object sender, ParamDictionaryValueChangedEventArgs e);
}
