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
        }

        [Fact]
        public void EmptyInputGivesPlaceholder()
        {
            Assert.Equal("<html>Test</html>", HtmlTokenReplacer.reformatHtml("", "app.exe"));
        }
    }
}
