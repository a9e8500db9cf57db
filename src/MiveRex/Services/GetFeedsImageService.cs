using DataMongo;
using DataMongo.Entities;
using Quartz;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

namespace MiveRex.Services
{
    /// <summary>
    /// Quartz job that re-fetches the picture of every stored item and rewrites its image field.
    /// </summary>
    public class GetFeedsImageService : IJob
    {
        public Task Execute(IJobExecutionContext context)
        {
            GetFeedImage();
            return Task.CompletedTask;
        }

        public static void GetFeedImage()
        {
            var repositoryFeedPost = new RepositoryBaseMongo("FeedPost");
            var feedPostList = repositoryFeedPost.GetAll<FeedPost>();

            // Items are visited highest running number first, so the newest items get their
            // pictures before older ones.
            foreach (var item in feedPostList.OrderByDescending(x => x.FeedPostId))
            {
                string url = UtilityService.GetImageUrlFromSite(item.SourceLink);

                if (url != null)
                {
                    string path = AppDomain.CurrentDomain.BaseDirectory + "Content\\FeedImages\\";

                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    // The file name is the running number and the cleaned title, so items whose
                    // cleaned titles match keep their own files.
                    string newPath = AppDomain.CurrentDomain.BaseDirectory +
                                     "Content\\FeedImages\\" + item.FeedPostId + "-" +
                                     UtilityService.RemoveSpecialCharacters(item.Title) + ".jpg";
                    var imgDown = UtilityService.DownloadImageFromUrl(url, newPath);

                    if (imgDown)
                    {
                        item.ImageURL1 = item.FeedPostId + "-" + UtilityService.RemoveSpecialCharacters(item.Title) + ".jpg";
                    }
                    else
                    {
                        // A failed download removes the file, so the image name is cleared.
                        item.ImageURL1 = null;
                    }
                }
                // Every item is written back; one whose page gives no picture keeps the image it
                // had.
                repositoryFeedPost.InsertOrUpdate<FeedPost>(item);
            }
        }
    }
}
