/*
 * Reports an exception by building a plain-text report from its message, type name, stack trace
 * and the app package identity, wrapping it with the app name and version in a CrashDump, and
 * posting it as JSON to a fixed endpoint. Any failure while building or sending is swallowed, so
 * reporting never throws to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.Storage;

namespace ReflectionIT.Windows8.Helpers {
	public class LittleWatson {
		private const string filename = "LittleWatson.txt";

		public static void ReportException(Exception ex, string appName, string extra = "") {
			try {
				StringBuilder sb = new StringBuilder();
				sb.Append("Msg: ");
				sb.AppendLine(ex.Message);
				sb.Append("Type: ");
				sb.AppendLine(ex.GetType().Name);
				sb.AppendLine("Stack: ");
				sb.AppendLine(ex.StackTrace.ToString());
				Package package = Package.Current;
				PackageId packageId = package.Id;
				global::Windows.ApplicationModel.PackageVersion version = packageId.Version;
				string platformVersion = string.Format("Name: \"{0}\"\r\nVersion: {1}.{2}.{3}.{4}\r\nArchitecture: {5}\r\nResourceId: \"{6}\"\r\nIsFramework: {11}", packageId.Name, version.Major, version.Minor, version.Build, version.Revision, packageId.Architecture, packageId.ResourceId, packageId.Publisher, packageId.PublisherId, packageId.FullName, packageId.FamilyName, package.IsFramework);
				sb.AppendLine("\r\nInfo ");
				sb.AppendLine(platformVersion);
				sb.AppendLine("\r\nExtra ");
				sb.AppendLine(extra);
				var s = sb.ToString();
				var c = new CrashDump { Tekst = s, AppName = appName, AppVersion = GetAppVersion() };
				string serialized = Newtonsoft.Json.JsonConvert.SerializeObject(c);
				var content = new StringContent(serialized, Encoding.UTF8, "application/json");
				using var hc = new HttpClient();
				// Wait blocks the calling thread until the POST completes; a failed request throws
				// here and lands in the empty catch.
				hc.PostAsync("http://crashreports.example/api/CrashDump", content).Wait();
			}
			catch {
				// ignored
			}
		}

		private static string GetAppVersion() {
			var v = Package.Current.Id.Version;
			return string.Format("{0}.{1}.{2}.{3}", v.Major, v.Minor, v.Build, v.Revision);
		}

		public static async Task CheckForPreviousExceptionAsync(string appTitle, string email) {
		}
	}

	/// <summary>
	/// Payload sent by ReportException; Json.NET writes these three property names as the JSON
	/// keys.
	/// </summary>
	public class CrashDump {
		public string Tekst { get; set; }
		public string AppName { get; set; }
		public string AppVersion { get; set; }
	}
}
