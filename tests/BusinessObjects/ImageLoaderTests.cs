/*
 * Loads two images by name, one with an extension and one without, and checks that each result
 * starts with the expected four header bytes.
 */
using System.Linq;
using BusinessObjects.service;
using Xunit;

namespace Tests.BusinessObjects
{
    public class ImageLoaderTests
    {
        [Theory]
        [InlineData("folder.png")]
        [InlineData("down_arrow")]
        public void ServesTheDocumentPagesImagesAsPng(string nomeDaImagem)
        {
            var imagem = new ImageLoader().Load(nomeDaImagem);

            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, imagem.Take(4));
        }
    }
}
