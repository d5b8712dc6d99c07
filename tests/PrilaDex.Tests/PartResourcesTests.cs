/*
 * Builds a signature-delete action and a progress form holding a declaration control, and checks
 * that their designers find the texts, picture and icon resources they read: the action reports
 * its names and a 16-pixel-wide menu image, and the shown form makes its control visible.
 */
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.DocumentsSystem.UI.Forms;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>The parts' shipped .resx: their designers find their texts and pictures, and windows whose designers read resources open.</summary>
    public class PartResourcesTests
    {
        [Fact]
        public void APartsActionGetsItsDesignersTextsAndPicture()
        {
            var action = new SignatureDeleteAction(true);

            Assert.Equal("Usuwanie pieczątki", action.Name);
            Assert.Equal("Usuń", action.ButtonName);
            Assert.Equal(16, action.ContextMenuImage.Width);
        }

        [Fact]
        public void WindowsWhoseDesignersReadTheirIconAndImageListOpen()
        {
            // The using blocks dispose the control and the form once the check is done.
            using (var form = new FileProgresForm(2))
            using (var declaration = new DeclarationControl())
            {
                form.Controls.Add(declaration);
                form.Show();
                Assert.True(declaration.Visible);
            }
        }
    }
}
