/*
 * Tests UtilityService.GetImageUrlFromSite against pages served by LocalWebServer. Each page mixes
 * img tags the method should pass over with at most one it should return. The expected address
 * keeps its case and query as written, a root-relative address is expected back with the site's
 * address in front, and a page with no match gives null.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiveRex.Tests
{
    public class UtilityServiceTests
    {
        [Fact]
        public void GetImageUrlFromSite_returns_the_first_sized_jpg_of_a_media_folder_as_written()
        {
            using (var web = new LocalWebServer())
            {
                string u = web.Url;
                // Only the fifth img, the uppercase IMG, is expected to match. The four before it
                // and second.jpg after it should all be passed over.
                web.Add("/page", "<p><img src=\"" + u + "/blog/pic_height_width.jpg\" />" +
                    "<img src='" + u + "/media/ads/pic.jpg?height=1&width=1' />" +
                    "<img src=\"" + u + "/images/pic.png?height=1&width=1.jpg\" >" +
                    "<img src=\"" + u + "/images/nosize.jpg\" >" +
                    "<IMG alt=x SRC=\"" + u + "/Media/Pic.JPG?Height=10&Width=20\" >" +
                    "<img src=\"" + u + "/media/second.jpg?height=1&width=1\" ></p>");
                // logo.gif should be skipped, and the root-relative media address should come back
                // prefixed with the site's address.
                web.Add("/relative", "<img src=\"logo.gif\" ><img src=\"/Media/Pic.jpg?height=1&width=1\" >");
                // A sized image under media that is a gif, not a jpg, is expected to give null.
                web.Add("/none", "<img src=\"" + u + "/media/pic.gif?height=1&width=1\" >");

                Assert.Equal(u + "/Media/Pic.JPG?Height=10&Width=20", UtilityService.GetImageUrlFromSite(u + "/page"));
                Assert.Equal(u + "/Media/Pic.jpg?height=1&width=1", UtilityService.GetImageUrlFromSite(u + "/relative"));
                Assert.Null(UtilityService.GetImageUrlFromSite(u + "/none"));
            }
        }
    }
}
