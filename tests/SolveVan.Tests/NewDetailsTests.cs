using System.IO;
using Xunit;

namespace SolveVan.Tests
{
    public class NewDetailsTests
    {
        public NewDetailsTests() { TestEnv.Init(); }

        [Fact]
        public void Stored_config_reads_back_through_remove()
        {
            Assert.True(NewDetails.add("{\"port\":\"9100\",\"localhost\":\"127.0.0.1\"}", "config"));
            string stored = File.ReadAllText(TestEnv.Public + "/.appdata/.config.txt");
            Assert.DoesNotContain("9100", stored);
            Assert.Equal("{\"port\":\"9100\",\"localhost\":\"127.0.0.1\"}", NewDetails.remove(stored));
            Assert.Equal("9100", NewDetails.default_port_no());
            Assert.Equal("127.0.0.1", NewDetails.default_host());
            Assert.Equal("vctrl", NewDetails.remove(NewDetails.crypt("vctrl")));
            Assert.Equal(NewDetails.crypt("companies"), NewDetails.crypt("companies"));
        }

        [Theory]
        [InlineData("-1234.50", "-1234.50")]
        [InlineData("-$ 500.00 @ ₹ 74.50/$ = -₹ 37250.00", "-37250.00")]
        [InlineData("₹ 1500.00", "1500.00")]
        [InlineData("250.00/Nos", "250.00/Nos")]
        [InlineData("", "")]
        public void Tally_amounts_lose_their_currency(string amount, string expected)
        {
            Assert.Equal(expected, NewDetails.remove_multi_currency(amount));
        }

        [Fact]
        public void Split_takes_the_number_and_maps_empty_to_empty()
        {
            Assert.Equal("120", NewDetails.split(NewDetails.remove_multi_currency("120 Nos"), ' ', 0));
            Assert.Equal("250.00", NewDetails.split("250.00/Nos", '/', 0));
            Assert.Equal("", NewDetails.split("", '/', 0));
        }

        [Fact]
        public void Text_for_tally_xml_and_sql_is_escaped()
        {
            Assert.Equal("Sharma &amp; Sons &lt;A&gt; O&apos;Neil &quot;X&quot;", NewDetails.format_conversion("Sharma & Sons <A> O'Neil \"X\""));
            Assert.Equal("'O''Neil'", NewDetails.formatValues("O'Neil"));
            Assert.Equal("''", NewDetails.formatValues(""));
        }
    }
}
