using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Interfaces.Scenario;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DorvaFen.Core.Forms.Scenario.Helpers
{
    /// <summary>Controller for associate <see cref="TForm"/> <see cref="AssociableLayoutPanel{TValue}"/>.</summary>
    /// <typeparam name="TValue">Type of return from <see cref="TForm"/> value that associates with <see cref="AssociableLayoutPanel{TValue}"/>.</typeparam>
    /// <typeparam name="TForm">Modal form for creating/editing element.</typeparam>
    internal class AssociationController<TValue, TForm> where TValue : class, IUiString
        where TForm : IEditableForm<TValue>
    {
        #region Fields

        private readonly IWin32Window _windowOwner;
        /// <summary>
        /// Control collection owned by the form; panel order here defines element indexes.
        /// </summary>
        protected readonly Control.ControlCollection _panelCollection;

        /// <summary>
        /// Control names looked up inside each panel for the display name and the 1-based number.
        /// </summary>
        public const string PANEL_LABEL_NAME = "elementName";
        public const string ID_LABEL_NAME = "id";

        private readonly ScenarioDataManager _storage;
        private readonly System.Reflection.ConstructorInfo _formCtor;

        #endregion


        /// <summary>
        /// Function that create customized <see cref="AssociableLayoutPanel{TValue}"/> for <see cref="TValue"/> element,
        /// where <see cref="int"/> - element index.
        /// </summary>
        public Func<int, TValue, AssociableLayoutPanel<TValue>> CreateLayoutControlFunc { get; set; }


        /// <summary>Current elements count.</summary>
        public int ControlCount => _panelCollection.Count;


        /// <summary>Raised when collection of associated controls has been updated.</summary>
        public event EventHandler ControlCollectionChanged;
        protected virtual void OnControlCollectionChanged() => ControlCollectionChanged?.Invoke(this, EventArgs.Empty);

        #region *.ctor's

        /// <summary>Create controller for associate <see cref="TForm"/> to <see cref="AssociableLayoutPanel{TValue}"/> with <see cref="TValue"/>.</summary>
        /// <param name="owner">Window owner.</param>
        /// <param name="controls">Collection of all associated controls.</param>
        /// <param name="storage">Dictionary of registered by guid all objects (conditions, steps, scenarios).</param>
        /// <param name="createLayoutControlFunc">
        /// Function for creation customized <see cref="AssociableLayoutPanel{TValue}"/>. If null, 
        /// for create layout must be call manually before add it to controls collection!
        /// </param>
        public AssociationController(IWin32Window owner, Control.ControlCollection controls, ScenarioDataManager storage,
            Func<int, TValue, AssociableLayoutPanel<TValue>> createLayoutControlFunc = null)
        {
            _windowOwner = owner;
            _panelCollection = controls;

            CreateLayoutControlFunc = createLayoutControlFunc;

            _storage = storage;
            // TForm must expose a constructor taking (TValue, ScenarioDataManager, bool); it is
            // resolved once and invoked per dialog.
            _formCtor = typeof(TForm).GetConstructor(new[] {typeof(TValue), typeof(ScenarioDataManager), typeof(bool)});

            if(_formCtor == null) throw new Exception("Can't find specific constructor for type TForm");
        }

        #endregion


        /// <summary>Create collection with custom <see cref="CreateLayoutControlFunc"/> function for each element of collection.</summary>
        /// <param name="collection">Elements that will be associated to new controls.</param>
        public virtual void InitializeFromCollection(ICollection<TValue> collection)
        {
            // An empty or null collection adds nothing and raises no change event.
            if(collection == null || collection.Count == 0) return;

            var autoId = 0;
            foreach (var e in collection)
            {
                if (CreateLayoutControlFunc == null)
                    throw new Exception("CreateLayoutControlFunc must be initialized first! Can't be null");

                // Panels get indexes 0, 1, 2 in collection order.
                var panel = CreateLayoutControlFunc(autoId, e);
                _panelCollection.Add(panel);

                autoId++;
            }

            OnControlCollectionChanged();
        }

        #region Control's managements (Add/Edit/Remove)

        /// <summary>
        /// Add panel with <see cref="TForm"/> model if <see cref="TValue"/> element created.
        /// If element already created, fires <see cref="TForm"/> for edit.
        /// </summary>
        public void Add(TValue newElement = null, bool notifyChange = true)
        {
            // Taken before the dialog opens so the new panel's index equals the old count; with 3
            // panels the new one gets index 3.
            var currentCount = _panelCollection.Count;

            var createdElement = GetElement(newElement);
            // A cancelled dialog returns null and nothing is added.
            if(createdElement == null) return;

            if (CreateLayoutControlFunc == null)
                throw new Exception("CreateLayoutControlFunc must be initialized first! Can't be null");

            var panel = CreateLayoutControlFunc(currentCount, createdElement);
            _panelCollection.Add(panel);

            if(notifyChange) OnControlCollectionChanged();
        }

        /// <summary>Removes control from controller.</summary>
        public void Remove(AssociableLayoutPanel<TValue> panel)
        {
            _panelCollection.Remove(panel);
            // After removal, remaining panels are renumbered so labels stay consecutive; removing
            // the 2nd of 4 gives labels 1, 2, 3.
            UpdateIdLabels();
            OnControlCollectionChanged();
        }

        /// <summary>Edits associated value for panel if it has changes.</summary>
        public void Edit(AssociableLayoutPanel<TValue> panel)
        {
            var editedElement = GetElement(panel.AssociatedElement, true);
            // On cancel GetElement returns the same instance, so the reference check skips an
            // unneeded update.
            if(editedElement == null || editedElement == panel.AssociatedElement) return;

            panel.AssociatedElement = editedElement;
            UpdateNameLabelValue(panel, editedElement.ToUiString());

            OnControlCollectionChanged();
        }

        /// <summary>Clears all associated controls and elements from controller.</summary>
        public void ClearAll()
        {
            _panelCollection.Clear();

            OnControlCollectionChanged();
        }

        /// <summary>Remove last element and associated control.</summary>
        public void RemoveLast()
        {
            if(ControlCount == 0) return;

            _panelCollection.RemoveAt(ControlCount - 1);
            UpdateIdLabels();

            OnControlCollectionChanged();
        }
        #endregion

        /// <summary>Create <see cref="TForm"/> instance and begin edit dialog.</summary>
        /// <param name="existingElement">Existing <see cref="TForm.EditableElement"/>, for edit dialog.</param>
        /// <param name="isEditing">Whether dialog is opened for edit <paramref name="existingElement"/>.</param>
        /// <returns>Created using <see cref="TForm"/> <see cref="TValue"/> element.</returns>
        public TValue GetElement(TValue existingElement = null, bool isEditing = false)
        {
            var modalForm = (TForm)_formCtor.Invoke(new object[] { existingElement, _storage, isEditing});

            // Cancel keeps the existing element when editing and gives null when creating; only OK
            // returns the form's element. The dialog is disposed once that is read.
            using (modalForm as IDisposable)
                return modalForm.ShowDialog(_windowOwner) != DialogResult.OK ? (isEditing ? existingElement : default(TValue)) : modalForm.EditableElement;
        }

        #region Utils

        /// <summary>Gets <see cref="TValue"/> by collection index and add possibility for its edit.</summary>
        /// <param name="indx">Index in collection.</param>
        /// <returns><see cref="TValue"/> element.</returns>
        public TValue AssociatedValueAt(int indx)
        {
            // Any index is accepted when the collection is not empty; an out-of-range index throws
            // from the collection.
            if(ControlCount == 0) return null;

            // Every control in the collection must be an AssociableLayoutPanel of TValue; anything
            // else is treated as a broken state.
            if(!(_panelCollection[indx] is AssociableLayoutPanel<TValue> panel))
                throw new ArrayTypeMismatchException("Storing elements in collection with not type AssociableLayoutPanel is not correct!");

            return panel.AssociatedElement;
        }

        /// <summary>Iterates all typed <see cref="AssociableLayoutPanel{TValue}"/> controls and provide <see cref="Control"/>.</summary>
        public IEnumerable<AssociableLayoutPanel<TValue>> PanelCollection()
        {
            // Lazy; a wrong control type throws only when iteration reaches it.
            foreach (Control control in _panelCollection)
                if(control is AssociableLayoutPanel<TValue> panel)
                    yield return panel;
                else throw new ArrayTypeMismatchException("Storing elements in collection with not type AssociableLayoutPanel is not correct!");
        }

        /// <summary>Gets list of all associated <see cref="TValue"/> elements.</summary>
        /// <param name="transformAction">Additional action for each associated element.</param>
        public List<TValue> GetListOfAssociatedElements(Action<int, TValue> transformAction = null)
        {
            var returningElements = new List<TValue>();

            var indx = 0;
            foreach (var panel in PanelCollection())
            {
                // The index passed matches the element's position in the returned list.
                transformAction?.Invoke(indx, panel.AssociatedElement);
                returningElements.Add(panel.AssociatedElement);

                indx++;
            }

            return returningElements;
        }

        /// <summary>Iterates all <see cref="Control"/> controls by collection with <paramref name="controlLabelName"/> name in each.</summary>
        public IEnumerable<Control> ControlsLabels(string controlLabelName)
        {
            // Yields null for panels without a matching control, keeping one entry per panel.
            foreach(Control control in _panelCollection)
                yield return control.Controls.Find(controlLabelName, true).FirstOrDefault();
        }



        /// <summary>Update <see cref="PANEL_LABEL_NAME"/> control value.</summary>
        private void UpdateNameLabelValue(AssociableLayoutPanel<TValue> panel, string value)
        {
            // Throws if the panel has no control with the name-label name.
            var nameLabel = panel.Controls.Find(PANEL_LABEL_NAME, true).First();

            nameLabel.Text = value;
            // Resets the colour each time the name label is updated after an edit.
            nameLabel.ForeColor = Color.Black;
        }

        /// <summary>Reindexing all presented in controller <see cref="Label"/> controls with <see cref="ID_LABEL_NAME"/> name.</summary>
        private void UpdateIdLabels()
        {
            var count = 0;
            foreach (var labelControl in ControlsLabels(ID_LABEL_NAME))
            {
                // Panels without an id label are skipped and do not consume a number.
                if(labelControl != null)
                {
                    labelControl.Text = (count + 1).ToString();
                    count++;
                }
            }
        }
        #endregion
    }
}
