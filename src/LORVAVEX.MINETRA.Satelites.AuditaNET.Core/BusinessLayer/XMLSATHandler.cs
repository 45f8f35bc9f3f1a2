using LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    public class XMLSATHandler
    {
        private const int INTERNET_COOKIE_HTTPONLY = 0x00002000;

        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetGetCookieEx(string url, string cookieName, StringBuilder cookieData, ref int size, Int32 dwFlags, IntPtr lpReserved);
        
        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetSetCookie(string lpszUrlName, string lpszCookieName, string lpszCookieData);

        public bool DescargaMasiva()
        {
            return true;
        }

        public bool masiveDownload(string cookie, List<String> urls, List<String> names, string path)
        {
            try
            {
                if (urls.Count != names.Count)
                {
                    throw new Exception("La cantidad de enlaces no noincide con la cantidad de elementos procesados");
                }

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                for (int i = 0; i < urls.Count; i++)
                {
                    WebClient myWebClient = new WebClient();
                    myWebClient.Headers.Add(HttpRequestHeader.Cookie, cookie);
                    myWebClient.DownloadFile(urls[i], Path.Combine(path, names[i]));
            
                    Thread.Sleep(200);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("XMLSATHandler.masiveDownload: {0}", ex.Message));
            }
            return true;
        }

        public bool downloadXML(string uuid, string path, string url, string cookie)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                
                WebClient myWebClient = new WebClient();
                myWebClient.Headers.Add(HttpRequestHeader.Cookie, cookie);
                myWebClient.DownloadFile(url, Path.Combine(path, uuid + ".xml"));
            }
            catch (WebException e)
            {
                throw new TimeoutException(e.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("XMLSATHandler.downloadXML: {0}", ex.Message));
            }
            return true;
        }

        public bool ParallelDownload(DataTable dt, string path, string cookie)
        {
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    throw new Exception("Ruta de descarga no especificada");
                }

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                
                Parallel.For(0, dt.Rows.Count, (index, loopState) =>
                {
                    if (!string.IsNullOrEmpty(dt.Rows[index]["XML"].ToString()))
                    {
                        WebClient myWebClient = new WebClient();
                        myWebClient.Headers.Add(HttpRequestHeader.Cookie, cookie);

                        try
                        {
                            myWebClient.DownloadFile(dt.Rows[index]["XML"].ToString(), Path.Combine(path, dt.Rows[index]["UUID"].ToString() + ".xml"));
                        }
                        catch (WebException e)
                        {
                            Console.WriteLine("WebException: " + e.Message);
                            loopState.Stop();
                            throw new Exception("La descarga se detuvo por problemas con el Internet");
                        }
                    }
                });
            }
            catch (TimeoutException)
            {
            }
            catch (WebException)
            {
            }
            catch (Exception ex)
            {
                string message = String.Format("XMLSATHandler.ParallelDownload: {0}", ex.Message);
                throw new Exception(message);
            }
            bool result = true;

            return result;
        }

        public static string getCookie(string url)
        {
            int datasize = 128 * 1024;
            StringBuilder cookieData = new StringBuilder(datasize);
            if (InternetGetCookieEx(url, null, cookieData, ref datasize, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero) && cookieData.Length > 0)
            {
                return cookieData.ToString();
            }
            return null;
        }
    }
}
