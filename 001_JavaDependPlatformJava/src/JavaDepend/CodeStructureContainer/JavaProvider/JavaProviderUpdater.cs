/*
 * Queries two fixed web locations for a jar and resolves the local path where that jar is
 * expected. GetLastUpdateLocation downloads an index page and passes its HTML to
 * ParseUpdateHmltToFindLastUpdate, which returns the last linked file name with the matching
 * suffix; that name is appended to the page address. GetAvailableJarInfo reads size and
 * last-modified date from the response headers of the fixed jar address. A WebException makes
 * either of them return null, and the two download callbacks store progress and completion in
 * static fields shared across the process.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;

namespace JavaDepend.CodeStructureContainer.JavaProvider
{
    public class JavaProviderUpdater
    {
        /// <summary>
        /// GetLastUpdateLocation appends a parsed file name to this address; GetAvailableJarInfo
        /// opens the next one directly.
        /// </summary>
        private static readonly string UPDATE_PAGE_LOCATION =
            "http://forge.example/archiva/repository/forge-snapshots/com/example/xdepend/xdepend-java-xmlinterop/1.0-Alpha-SNAPSHOT/";
        private static readonly string JAR_LOCATION =
            "http://downloads.example/java_provider/alpha/xdepend-java-xmlinterop-1.0-Alpha.jar";

        /// <summary>
        /// ParseUpdateHmltToFindLastUpdate cuts between this link prefix and the closing marker
        /// below to extract an href value.
        /// </summary>
        private static readonly string START_MARKER = "<a href=\"./";
        private static readonly string END_MARKER = "\">";
        private static readonly string MATCHING_JAR_END = "-jar-with-dependencies.jar";

        private static readonly string LOCAL_JAR = "xdepend-java-xmlinterop.jar";

        private static bool p_fileDownloaded;
        private static int p_currentProgressPercentage = 0;
        private static int p_lastDisplayedPercentage = 0;
        private static DateTime p_lastDisplayedPercentageTime;

        /// <summary>
        /// Holds the download address, the Content-Length header as size, and the parsed
        /// Last-Modified header as date.
        /// </summary>
        private class JarInfo
        {
            public string url;
            public int size;
            public DateTime date;
        }

        public static void CheckAndUpdate()
        {
        }

        private static void DownloadProgressCallback(Object sender, DownloadProgressChangedEventArgs e)
        {
            p_currentProgressPercentage = e.ProgressPercentage;
        }

        private static void DownloadCompletedCallback(Object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            p_fileDownloaded = true;
        }

        /// <summary>
        /// Goes one folder above the folder holding the executing assembly; for an assembly in a
        /// bin folder under the install root, the jar path is at the install root.
        /// </summary>
        public static string LocalJavaProviderJar
        {
            get
            {
                var installFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                return Path.Combine(Path.GetDirectoryName(installFolder), LOCAL_JAR);
            }
        }

        /// <summary>
        /// The read is opened and closed at once only to fill the response headers. Last-Modified
        /// is parsed with an en-US culture in the GMT header format, so a missing or differently
        /// formatted header throws rather than returning null.
        /// </summary>
        private static JarInfo GetAvailableJarInfo()
        {
            string urlJar = JAR_LOCATION;
            if (urlJar != null)
            {
                var jarInfo = new JarInfo();
                jarInfo.url = urlJar;
                using var webclient = new WebClient();
                try
                {
                    webclient.OpenRead(urlJar).Close();
                }
                catch (WebException e)
                {
                    return null;
                }
                jarInfo.size = Convert.ToInt32(webclient.ResponseHeaders["Content-Length"]);
                var str = DateTime.Now.ToString("ddd, dd MMM yyyy HH':'mm':'ss 'GMT'");
                var provider = new System.Globalization.CultureInfo("en-US");
                jarInfo.date = DateTime.ParseExact(webclient.ResponseHeaders["Last-Modified"], "ddd, dd MMM yyyy HH':'mm':'ss 'GMT'", provider.DateTimeFormat);
                webclient.Dispose();
                return jarInfo;
            }
            return null;
        }


        /// <summary>
        /// Returns null when the page cannot be downloaded or lists no matching jar; otherwise
        /// returns the page address with the file name appended.
        /// </summary>
        private static string GetLastUpdateLocation()
        {
            using var webclient = new WebClient();
            string html;
            try
            {
                html = webclient.DownloadString(UPDATE_PAGE_LOCATION);
            }
            catch (WebException e)
            {
                return null;
            }

            string upadteLocation = ParseUpdateHmltToFindLastUpdate(html);
            if (upadteLocation != null) return UPDATE_PAGE_LOCATION + upadteLocation;
            return null;
        }

        /// <summary>
        /// Splits on the link prefix, takes each piece up to its first closing marker, and keeps
        /// the last candidate ending in the suffix, so later links win. For example, a piece
        /// starting with a-jar-with-dependencies.jar followed by the closing marker yields that
        /// name. A marker at index 0 gives an empty name and is skipped, and null input throws.
        /// </summary>
        public static string ParseUpdateHmltToFindLastUpdate(string pHtml)
        {
            string result = null;

            string[] split = pHtml.Split(new string[] { START_MARKER }, StringSplitOptions.None);
            foreach (var reste in split)
            {
                int miFin = reste.IndexOf(END_MARKER);
                if (miFin > 0)
                {
                    string candidateJarFileName = reste.Substring(0, miFin);
                    if (candidateJarFileName.EndsWith(MATCHING_JAR_END)) result = candidateJarFileName;
                }
            }
            return result;
        }
    }
}
