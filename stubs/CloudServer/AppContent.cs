// Stand-in for the app's content server (CMS): configuration, labels, countries, tips, FAQ, rules,
// teasers, what's new, articles and tutorials, read from Data/cms/<path>.json.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;
using static CloudServer.AppBackend;

namespace CloudServer
{
    public static class AppContent
    {
        const int ItemsPerPage = 10;

        /// <summary>
        /// The data file named by the path. A list path with an offset answers one page of its
        /// items in the category asked for ("all" for every one); a path one level below a list
        /// answers the list's item with that content id.
        /// </summary>
        public static IResult Content(HttpRequest r)
        {
            var path = "cms/" + (string)r.RouteValues["path"];
            var content = ReadData(path);
            if (content != null && r.Query.ContainsKey("offset"))
                return Page(JsonNode.Parse(content), r.Query["category"].ToString(), int.TryParse(r.Query["offset"], out var offset) ? offset : 0);
            if (content != null)
                return Json(content);

            var slash = path.LastIndexOf('/');
            var list = ReadData(path.Substring(0, slash));
            var id = path.Substring(slash + 1);
            var item = list == null ? null : JsonNode.Parse(list)["items"]?.AsArray().FirstOrDefault(i => (string)i["contentId"] == id);
            return item == null ? NotFound(path) : Json(item.DeepClone());
        }

        static IResult Page(JsonNode list, string category, int offset)
        {
            var items = list["items"].AsArray()
                .Where(i => string.IsNullOrEmpty(category) || category == "all" || (string)i["category"] == category)
                .ToList();
            var page = new JsonArray(items.Skip(offset).Take(ItemsPerPage).Select(i => i.DeepClone()).ToArray());
            return Json(new JsonObject { ["offset"] = offset, ["itemsPerPage"] = ItemsPerPage, ["total"] = items.Count, ["items"] = page });
        }
    }
}
