/*
 * Checks reformatHtml's output alone: bold, HTML-encoded names, links opened in a new target,
 * quoted sizes turned into relative ones, and a placeholder for empty input.
 */
using System;
using PrivilegeManager.AdvMessageAction.Helpers;
using Xunit;

namespace PrivilegeManager.AdvMessageAction.Tests
{
    /// <summary>
    /// reformatHtml on input that fills no error text.
    /// </summary>
    public class HtmlTokenReplacerTests
    {
        [Fact]
        public void FillsTokensWithNamesAsGivenAndTargetsLinks()
        {
            string page = HtmlTokenReplacer.reformatHtml(
                "<p>{{app-name}} {{user-name}}</p><a href=\"https://example.com\">x</a>", "Logo1250.exe");

            string userName = (Environment.UserDomainName + "\\" + Environment.UserName).ToLower();
            Assert.Equal("<p><b>Logo1250.exe</b> <b>" + userName + "</b></p>"
                + "<a href=\"https://example.com\" target=\"_blank\">x</a>", page);
            // The app name is HTML-encoded, so an entity already in it is encoded again and its
            // ampersand becomes &amp;.
            Assert.Equal("<b>&lt;i&gt;x&amp;lt;.exe</b>", HtmlTokenReplacer.reformatHtml("{{app-name}}", "<i>x&lt;.exe"));
        }

        [Fact]
        public void ResizesQuotedDimensionsOnly()
        {
            string page = HtmlTokenReplacer.reformatHtml(
                "<td width=\"475\" height=\"125\">Call 150-1250</td><img width=\"150\" src=\"/kb/475\">", "app.exe");

            // Only quoted width and height values change: 475 and 125 on the cell become 100% and
            // 30%, and 150 on the image becomes 25%, while the same digits in the text and in the
            // src path stay.
            Assert.Equal("<td width=\"100%\" height=\"30%\">Call 150-1250</td>"
                + "<img width=\"25%\" height=\"auto\"\" src=\"/kb/475\">", page);
        }

        [Fact]
        public void EmptyInputGivesPlaceholder()
        {
            Assert.Equal("<html>Test</html>", HtmlTokenReplacer.reformatHtml("", "app.exe"));
        }
    }
}
