/*
 * Declares a ChangeValueEvent enum and an interface holding a settable UIDataProvider.
 */
namespace VIEW.RENRODEX.Common.Views
{
    public enum ChangeValueEvent
    {
        ON_CHANGE,
        ON_START
    }

    public interface IDataListener
    {
        UIDataProvider dataProvider { get; set; }
    }
}
