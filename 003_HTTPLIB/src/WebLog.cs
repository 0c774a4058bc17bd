/*
 * Records a download's status struct in two places: the Windows Application event log and a JSON
 * POST to a remote collection endpoint. Log_Dl_Info serializes the struct once and sends the same
 * JSON to both.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Net;
using Newtonsoft.Json;


namespace HTTP_LIB
{
	class WebLog
	{
		public static void Log_Dl_Info(HTTP_DL_LIB.DL_Status_str DL_Info)
		{
            string PostJsonStr = "";
            PostJsonStr = JsonConvert.SerializeObject(DL_Info);
            string sSource = "AppCenter Download";              // Source为要注册到注册表的源
            string sLog = "Application";
            string sEvent = "Download information :" + PostJsonStr;

            try
            {
                // Creating a source needs elevated rights; only SecurityException is caught and
                // printed, and other exceptions propagate and skip the POST.
                if (!EventLog.SourceExists(sSource))
                    EventLog.CreateEventSource(sSource, sLog);
                EventLog.WriteEntry(sSource, sEvent);
            }
            catch (System.Security.SecurityException ex)
            {
                Console.WriteLine(ex);
            }

            // The result is ignored, so a failed POST shows only as console output.
            Post_To_Server(PostJsonStr);
        }


        private static bool Post_To_Server(string postData)
		{
            bool bResponse = false;
            // URL Site with https 
            string EventURI = "https://datacenter.example/mbDataCenter/downloadData/upload";


            try
            {
                // Create a HTTPS web request 
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(EventURI);
                webrequest.KeepAlive = false;
                // HTTP/1.0 with keep-alive off, so each post opens its own connection.
                webrequest.ProtocolVersion = HttpVersion.Version10;
                webrequest.Method = "POST";
                // Create POST body 
                byte[] postBytes = Encoding.ASCII.GetBytes(postData);
                webrequest.ContentType = "application/json";
                webrequest.ContentLength = postBytes.Length;

                Stream requestStream = webrequest.GetRequestStream();

                // Send POST request 
                requestStream.Write(postBytes, 0, postBytes.Length);
                requestStream.Close();

                // Read response 
                HttpWebResponse ResultJsonObj = (HttpWebResponse)webrequest.GetResponse();
                HttpStatusCode status = ResultJsonObj.StatusCode;
                ResultJsonObj.Close();
                // Any response counts as success; an error status makes GetResponse throw, which
                // returns false.
                bResponse = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                bResponse = false;
            }

            return bResponse;
        }
    }
}
