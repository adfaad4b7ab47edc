/*
 * Names three button kinds: map, call and detail.
 */
namespace Obroto.Droid.Listener
{
    public enum ButtonType
    {
        MAP,
        CALL,
        DETAIL,
    }
}
