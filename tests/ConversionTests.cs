/*
 * Drives the Bijoy-to-Unicode conversion directly. Convert passes the text to convert_to_bangla
 * together with the form's eight per-font tables, each looked up under "bijoy". The theory then
 * compares one pair of strings per case. Both the table lookups and the call happen inside
 * app.Run.
 */
using System.Collections;
using Xunit;

namespace NikoshConverter.Tests
{
    [Collection("form")]
    public class ConversionTests
    {
        private readonly FormFixture app;

        public ConversionTests(FormFixture app)
        {
            this.app = app;
        }

        private string Convert(string text)
        {
            string nm = "bijoy";
            return (string)app.Call("convert_to_bangla", text,
                app.Get<Hashtable>("conversion_list_ansi")[nm], app.Get<Hashtable>("conversion_list_unicode")[nm],
                app.Get<Hashtable>("conversion_list_ansi_charmap")[nm], app.Get<Hashtable>("conversion_list_unicode_charmap")[nm],
                app.Get<Hashtable>("conversion_list_prefix")[nm], app.Get<Hashtable>("conversion_list_postfix")[nm],
                app.Get<Hashtable>("conversion_find_occurance")[nm], 0);
        }

        [Theory]
        [InlineData("GKv e‡m Zywg", "একা বসে তুমি")]
        [InlineData("‡`L‡Qv wK GKB AvKvk?", "দেখছো কি একই আকাশ?")]
        [InlineData("w`b ‡k‡l Zvi Zviv¸‡jv w`‡e ‡`Lv|", "দিন শেষে তার তারাগুলো দিবে দেখা।")]
        [InlineData("evsjv‡`k", "বাংলাদেশ")]
        [InlineData("Kg©x", "কর্মী")]
        [InlineData("e¨vsK", "ব্যাংক")]
        [InlineData("1971", "১৯৭১")]
        [InlineData("Avgvi †mvbvi evsjv", "আমার সোনার বাংলা")]
        [InlineData("cÖavbgš¿x", "প্রধানমন্ত্রী")]
        [InlineData("Pvu`", "চাঁদ")]
        [InlineData("‡gŠjfx", "মৌলভী")]
        [InlineData("wk¶v", "শিক্ষা")]
        [InlineData("wক", "কি")]
        public void BijoyTextBecomesUnicode(string bijoy, string unicode)
        {
            string result = null;
            // The delegate writes result, and it is read only after Run returns.
            app.Run(() => result = Convert(bijoy));
            Assert.Equal(unicode, result);
        }
    }
}
