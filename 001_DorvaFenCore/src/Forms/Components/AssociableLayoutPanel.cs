/*
 * Table layout panel that carries one caller-supplied value of any type and raises PanelDraw only
 * when OnPanelDraw is called.
 */
using System;
using System.Windows.Forms;

namespace DorvaFen.Core.Forms.Components {
  public class AssociableLayoutPanel<T> : TableLayoutPanel {
    public T AssociatedElement;
    public event EventHandler PanelDraw;
    public AssociableLayoutPanel(T associate) {
      this.AssociatedElement = associate;
    }

    public virtual void OnPanelDraw() {
      PanelDraw?.Invoke(this, EventArgs.Empty);
    }
  }
}
