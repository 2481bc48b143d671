/*
 * Tests the typed profile set, ProfileMenuItem and MyTreeViewCombo. No public member raises clicks
 * or combo notifications, so Click invokes Control.OnClick and Notify invokes the combo's WndProc
 * through reflection, which fires the events without a real mouse or native list. The tree test
 * shows a form so that handles exist. After each change it pumps messages with
 * Application.DoEvents before reading the drop-down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using RunControl;
using VirtualDyno;
using Xunit;

public class ControlTests
{
    static void Click(Control control)
    {
        // OnClick raises the Click event without the control being shown or focused.
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
    }

    [Fact]
    public void CarProfileRows()
    {
        var profiles = new CarProfile();
        CarProfile.CarProfileRow row = profiles._CarProfile.AddCarProfileRow(3, "Mustang GT");

        // Looking the table up by name checks that the constructor registered it as CarProfile and
        // that the stored row is the object the add returned.
        var stored = (CarProfile.CarProfileRow)profiles.Tables["CarProfile"].Rows[0];
        Assert.Same(row, stored);
        Assert.Equal(3, stored.ProfileId);
        Assert.Equal("Mustang GT", stored.ProfileName);
    }

    [Fact]
    public void ProfileMenuItemShowsTheNameAndCallsItsHandlers()
    {
        var row = new CarProfile()._CarProfile.AddCarProfileRow(7, "Civic Si");
        var calls = new List<string>();
        // Declared before assignment so the lambdas can compare the sender with item and read
        // IsSelected when they run.
        ProfileMenuItem item = null;
        item = new ProfileMenuItem(row,
            (s, e) => calls.Add("select " + (s == item) + " " + item.IsSelected),
            (s, e) => calls.Add("edit " + (s == item)),
            (s, e) => calls.Add("remove " + (s == item)));
        new ToolStripMenuItem("Profiles").DropDownItems.Add(item);

        Assert.Equal(7, item.ProfileId);
        Assert.Same(row, item.CarProfile);

        // The casts fix the panel's child order: check box, edit button, remove button, then the
        // name label.
        var panel = (FlowLayoutPanel)item.Control;
        var check = (CheckBox)panel.Controls[0];
        var edit = (Button)panel.Controls[1];
        var remove = (Button)panel.Controls[2];
        var name = (Label)panel.Controls[3];
        Assert.Equal("Civic Si", name.Text);
        Assert.NotNull(edit.Image);
        Assert.NotNull(remove.Image);

        // The name stands on the check box's row, after the buttons, inside the panel.
        Assert.True(name.Top < check.Bottom, "name wrapped to row at Y=" + name.Top);
        Assert.True(name.Left > remove.Right);
        Assert.True(name.Right <= panel.Width);

        // The first click selects the item, so its select call sees IsSelected true. Clicking the
        // panel clears the selection again, and both clicks report through the select handler.
        Click(name);
        Assert.Equal(Color.FromArgb(194, 224, 255), item.BackColor);
        Click(panel);
        Assert.Equal(Color.Transparent, item.BackColor);
        Click(edit);
        Click(remove);
        Assert.Equal(new[] { "select True True", "select True False", "edit True", "remove True" }, calls);
    }

    static void Notify(MyTreeViewCombo combo, int notification)
    {
        // Windows reflects WM_COMMAND to the combo as WM_REFLECT + WM_COMMAND, the code in the high word.
        var message = Message.Create(IntPtr.Zero, 0x0400 + 0x1C00 + 0x0111, (IntPtr)(notification << 16), IntPtr.Zero);
        typeof(MyTreeViewCombo).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { message });
    }

    [Fact]
    public void TreeViewComboDropsDownItsTree()
    {
        const int CBN_DROPDOWN = 7, CBN_SELCHANGE = 1;
        using (var form = new Form())
        {
            var combo = new MyTreeViewCombo { DropDownWidth = 150, DropDownHeight = 120 };
            form.Controls.Add(combo);
            TreeNode car = combo.TreeView.Nodes.Add("Civic Si");
            TreeNode run = car.Nodes.Add("Run 1 on the long straight with the new tires and intake");
            form.Show();

            // A selection change while closed must leave the tree without a host.
            Notify(combo, CBN_SELCHANGE);
            Assert.Null(combo.TreeView.Parent);

            Notify(combo, CBN_DROPDOWN);
            Application.DoEvents();
            Control dropDown = combo.TreeView.Parent;
            Assert.True(dropDown is ToolStripDropDown && dropDown.Visible);
            // The tree's height comes from DropDownHeight, 120 here.
            Assert.Equal(120, combo.TreeView.Height);
            // The collapsed run is not measured: the tree keeps the combo's width.
            Assert.Equal(combo.Width, combo.TreeView.Width);

            car.Expand();
            Application.DoEvents();
            combo.HideDropDown();
            Assert.False(dropDown.Visible);
            Notify(combo, CBN_DROPDOWN);
            // With the run expanded, the width is the run's right edge plus its left offset.
            Assert.Equal(run.Bounds.Right + run.Bounds.Left, combo.TreeView.Width);

            int widest = combo.TreeView.Width;
            car.Collapse();
            Application.DoEvents();
            // Collapsing does not shrink the tree by itself.
            Assert.Equal(widest, combo.TreeView.Width);

            combo.Dispose();
            // After Dispose, a drop-down notification and HideDropDown must not throw, and the
            // drop-down stays hidden.
            Notify(combo, CBN_DROPDOWN);
            combo.HideDropDown();
            Assert.False(dropDown.Visible);
        }
    }
}
