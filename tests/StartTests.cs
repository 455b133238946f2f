/*
 * Checks what the form sets up at start and two of its small handlers, each inside Run on the
 * shared form: the font lists and tab count, the about window, and the timer that resets the
 * status bar.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace NikoshConverter.Tests
{
    [Collection("form")]
    public class StartTests
    {
        private readonly FormFixture app;

        public StartTests(FormFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void StartLoadsTheFontTablesIntoTheCombos()
        {
            app.Run(() =>
            {
                ComboBox fonts = app.Get<ComboBox>("cmbFontName");
                // The items must be exactly these three in this order, with SutonnyMJ shown as the
                // current text.
                Assert.Equal(new object[] { "TonnyBanglaMJ", "SutonnyMJ", "ChandrabatiMJ" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<object>(fonts.Items)));
                Assert.Equal("SutonnyMJ", fonts.Text);
                // The database tab's font list holds the same number of items.
                Assert.Equal(3, app.Get<ComboBox>("cmbFontNamedb").Items.Count);
                Assert.Equal(6, app.Get<TabControl>("tabControl1").TabPages.Count);
            });
        }

        [Fact]
        public void AboutOpensItsWindow()
        {
            app.Run(() =>
            {
                app.Call("lbl_about_Click", null, null);
                // Single fails if the click opened no about window or more than one; the window is
                // closed afterwards so none stays open on the shared form's thread.
                about window = Application.OpenForms.OfType<about>().Single();
                Assert.Contains("Nikosh Converter", window.Controls[0].Text);
                window.Close();
            });
        }

        [Fact]
        public void StatusTimerPutsTheStatusBackToIdle()
        {
            app.Run(() =>
            {
                // The status parts are first set as they look after a conversion, then the tick
                // handler is called directly instead of waiting for the timer.
                app.Get<ToolStripStatusLabel>("status_txt").Text = "Conv Time: 0 mins 1 secs";
                app.Get<ToolStripStatusLabel>("status_progpercent").Text = "100%";
                app.Get<ToolStripProgressBar>("status_pbarconv").Value = 1;
                app.Get<Timer>("tmr_clearstat").Enabled = true;
                app.Call("tmr_clearstat_Tick", null, null);
                Assert.Equal("Idle", app.Get<ToolStripStatusLabel>("status_txt").Text);
                Assert.Equal("0%", app.Get<ToolStripStatusLabel>("status_progpercent").Text);
                Assert.Equal(0, app.Get<ToolStripProgressBar>("status_pbarconv").Value);
                // The handler also turns its own timer off.
                Assert.False(app.Get<Timer>("tmr_clearstat").Enabled);
            });
        }
    }
}
