/*
 * Builds a car-profile data set with three rows and turns each row into a ProfileMenuItem under a
 * Profiles menu, whose select, edit and remove handlers print the item to the console. It also
 * fills a MyTreeViewCombo with one car node and three run nodes, then shows both on a form.
 */
using System;
using System.Windows.Forms;
using RunControl;
using VirtualDyno;

// A caller's part for the two libraries: a menu of car profiles and a tree drop-down of runs.
static class Program
{
    static void Report(string what, object sender)
    {
        // The cast holds because Main only attaches this method to ProfileMenuItem handlers, which
        // pass the item as sender. IsSelected is printed only for "select".
        var item = (ProfileMenuItem)sender;
        Console.WriteLine("{0} {1} (id {2}){3}", what, item.CarProfile.ProfileName, item.ProfileId,
            what == "select" ? ", IsSelected " + item.IsSelected : "");
    }

    /// <summary>
    /// Windows Forms needs its UI thread in a single-threaded apartment.
    /// </summary>
    [STAThread]
    static void Main()
    {
        var profiles = new CarProfile();
        profiles._CarProfile.AddCarProfileRow(1, "Civic Si");
        profiles._CarProfile.AddCarProfileRow(2, "Mustang GT");
        profiles._CarProfile.AddCarProfileRow(3, "Miata");

        var menu = new ToolStripMenuItem("Profiles");
        // Rows are enumerated in the order they were added, so the menu lists Civic Si, Mustang GT
        // and Miata.
        foreach (CarProfile.CarProfileRow row in profiles._CarProfile.Rows)
            menu.DropDownItems.Add(new ProfileMenuItem(row,
                (s, e) => Report("select", s),
                (s, e) => Report("edit", s),
                (s, e) => Report("remove", s)));

        var runs = new MyTreeViewCombo { Left = 10, Top = 40, Width = 200 };
        TreeNode car = runs.TreeView.Nodes.Add("Civic Si");
        car.Nodes.Add("Run 1");
        car.Nodes.Add("Run 2");
        car.Nodes.Add("Run 3");

        var form = new Form { Text = "Dyno example", Width = 400, Height = 250 };
        var strip = new MenuStrip();
        strip.Items.Add(menu);
        form.Controls.Add(runs);
        form.Controls.Add(strip);
        form.MainMenuStrip = strip;
        // Blocks in the message loop until the form is closed.
        Application.Run(form);
    }
}
