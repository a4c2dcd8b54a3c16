/*
 * A view whose displayed token text can be read and replaced.
 */
namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public interface IAlgoCodeTokenDisplayer
    {
        string TokenText { get; set; }
    }
}
