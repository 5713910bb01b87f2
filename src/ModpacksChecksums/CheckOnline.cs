/*
 * Sends the hashes from Check to the configured checksum service as one form POST and reports
 * whether the service recognises each selected file. The request runs on a worker thread and
 * leaves the body and headers in fields. After the await, ResponseHandler reads the ResponseStatus
 * header to choose between showing an error message and listing per-file results. Results are
 * matched to Check.Files by index, and each line is colored by its leading mark in the information
 * box.
 */
using System.Net.Http.Headers;
using System.Text.Json;

namespace VALBERIO.GUI.ModpacksChecksums
{
    internal class CheckOnline : CheckBase
    {
        private delegate void InvokeDelegate();
        private string ResponseContent;
        private HttpResponseHeaders ResponseHeaders;
        private bool Error;
        public override CancellationTokenSource CancellationTask { get; set; }
        public override CancellationToken CancellationTaskToken { get; set; }
        private readonly HttpClient HttpClient = new();
        public CheckOnline(CoreControl coreControl) : base(coreControl)
        {
            // Requests are posted to this address itself, so the configured value must be the full
            // endpoint URL.
            HttpClient.BaseAddress = new(CommonApp.Configs.Config.Settings.ChecksumService);
        }
        public override void Start()
        {
            ActiveObject = "CheckOnline";
            CoreControl.txtInformation.Text += "\r\n" + CommonApp.AppLang.Strings.TextString.CheckOnline;
            // Gives this stage a fresh token independent of Check's, so an earlier cancel does not
            // carry over.
            CancellationReset();
            Check.HashesJson = JsonSerializer.Serialize(Check.Hashes);
            if (Check.HashesJson.Length == 0) { return; }
            PostRequestAsync();
        }
        private async void PostRequestAsync()
        {
            DisableControls();
            await Task.Run(() => { PostRequest(); });
            // Error is set by ErrorMsg when the request fails; the response is then skipped, and
            // the message already shown stays. Error is cleared at the end so the next run starts
            // clean.
            if (!Error) { ResponseHandler(); }
            EnableControls();
            CancellationReset();
            Error = false;
        }
        public void PostRequest()
        {
            try
            {
                HttpContent content = new FormUrlEncodedContent(new Dictionary<string, string> { { "hashes", Check.HashesJson } });
                Task<HttpResponseMessage> responseTask = HttpClient.PostAsync(HttpClient.BaseAddress, content, CancellationTaskToken);
                // Blocking waits are acceptable here because PostRequest runs on a worker thread,
                // and any failure, including cancellation, ends in the catch. The HTTP status code
                // is not examined; only the ResponseStatus header decides the outcome.
                responseTask.Wait();
                Task<string> contentTask = responseTask.Result.Content.ReadAsStringAsync(CancellationTaskToken);
                contentTask.Wait();
                ResponseContent = contentTask.Result;
                ResponseHeaders = responseTask.Result.Headers;
            }
            catch (Exception ex)
            {
                ErrorMsg(ex.Message);
            }
        }
        private void ResponseHandler()
        {
            string status;
            if (ResponseHeaders.Contains("ResponseStatus") && ResponseHeaders != null)
            {
                status = ResponseHeaders.GetValues("ResponseStatus").First();
            }
            else
            {
                ErrorMsg("ResponseStatus is wrong");
                return;
            }
            // Only the first header value is used; any status other than error or OK leaves the
            // text unchanged.
            if (status == "error")
            {
                ResponseData errorData = JsonSerializer.Deserialize<ResponseData>(ResponseContent);
                List<string> lines = CoreControl.txtInformation.Lines.ToList();
                lines.Add(errorData.error_msg);
                CoreControl.txtInformation.Lines = lines.ToArray();
            }
            else if (status == "OK")
            {
                List<string> lines = new();
                // The body must be a JSON array with at least one entry per selected file, in the
                // order the hashes were sent, since entry i is read for Check.Files[i].
                List<ResponseData> filesData = JsonSerializer.Deserialize<List<ResponseData>>(ResponseContent);
                for (int i = 0; i < Check.Files.Count; i++)
                {
                    string yourFileName = Path.GetFileName(Check.Files[i]);
                    string modpackFileName = filesData[i].filename;
                    // A true status with the same name gives ✓. A true status with a different
                    // name gives !, and the line shows both names, for example when the user's
                    // pack(1).zip matches the modpack's pack.zip. A false status gives ✕.
                    if (filesData[i].status)
                    {
                        if (modpackFileName == yourFileName)
                        {
                            lines.Add($"✓ {CommonApp.AppLang.Strings.TextString.File} {yourFileName} {CommonApp.AppLang.Strings.TextString.ModpackFileGenuine}");
                            lines.Add("");
                        }
                        else
                        {
                            lines.Add($"! {yourFileName} {CommonApp.AppLang.Strings.TextString.ModpackFileGenuineProblemName} {CommonApp.AppLang.Strings.TextString.YourFileName}: [{yourFileName}] {CommonApp.AppLang.Strings.TextString.ModPackFileName}: [{modpackFileName}].");
                            lines.Add("");
                        }
                    }
                    else
                    {
                        lines.Add("✕ " + yourFileName + " " + CommonApp.AppLang.Strings.TextString.ModpackFileNoGenuine);
                        lines.Add("");
                    }
                }
                CoreControl.txtInformation.Lines = lines.ToArray();
                // Find returns the first position of a line's text in the box. Selecting that
                // range and setting SelectionColor colors the line green, blue or red by its first
                // character. Blank separator lines are skipped.
                lines.Where(line => line.Length > 0).ToList().ForEach(line =>
                {
                    int pos = CoreControl.txtInformation.Find(line);
                    if (pos > -1)
                    {
                        Color color = Color.Empty;
                        if (line[..1] == "✓") { color = Color.Green; }
                        if (line[..1] == "!") { color = Color.Blue; }
                        if (line[..1] == "✕") { color = Color.Red; }
                        CoreControl.txtInformation.Select(pos, line.Length);
                        CoreControl.txtInformation.SelectionColor = color;
                    }
                });
                CoreControl.txtInformation.DeselectAll();
            }
        }
        private void ErrorMsg(string msg)
        {
            Error = true;
            // BeginInvoke is needed because PostRequest calls this on a worker thread; the message
            // replaces all text in the box.
            CoreControl.BeginInvoke(new InvokeDelegate(() => { CoreControl.txtInformation.Text = msg; }));
        }
    }

    internal class Post
    {
        public string[] hashes;
    }

    internal class ResponseData
    {
        /// <summary>
        /// System.Text.Json matches names case-sensitively by default, so these property names must
        /// equal the response's JSON keys exactly.
        /// </summary>
        public bool status { get; set; }
        public bool error { get; set; }
        public string error_msg { get; set; }
        public string filename { get; set; }
        public string hash { get; set; }
    }
}
