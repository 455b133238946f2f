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
                Assert.Equal(new object[] { "TonnyBanglaMJ", "SutonnyMJ", "ChandrabatiMJ" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<object>(fonts.Items)));
                Assert.Equal("SutonnyMJ", fonts.Text);
                Assert.Equal(3, app.Get<ComboBox>("cmbFontNamedb").Items.Count);
                Assert.Equal(6, app.Get<TabControl>("grp_fontselectmysql").TabPages.Count);
            });
        }
    }
}
