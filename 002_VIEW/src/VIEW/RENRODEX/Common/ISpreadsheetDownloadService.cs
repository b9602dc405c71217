/*
 * Declares spreadsheet downloads requested by relative path, with importance defaulting to
 * NECESSARY_CANCELABLE, decaching by url, and a settable dispatcher.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
    public interface ISpreadsheetDownloadService
    {
        void RequestRelativePath(string url, OperationImportance importance = OperationImportance.NECESSARY_CANCELABLE);
        void Decache(string url);
        IEventDispatcher dispatcher { get; set; } 
    }
}
