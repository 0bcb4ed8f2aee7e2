using System.Windows.Forms;

namespace DorvaFen.Core.Forms.Scenario.Helpers
{
    /// <summary>
    /// A dialog that edits one element. Implementers also have a public constructor taking the
    /// element (null for a new one), a <see cref="Classes.Helpers.Scenario.ScenarioDataManager"/>
    /// and whether it is an edit.
    /// </summary>
    public interface IEditableForm<out T>
    {
        T EditableElement { get; }

        DialogResult ShowDialog(IWin32Window owner);
    }
}
