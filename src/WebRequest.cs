/*
 * Checks whether a URL answers an HTTP HEAD request with status 200, either blocking or in the
 * background. Both paths resolve the host, connect over TCP to the first address, send a minimal
 * HEAD request and read up to the end of the headers. The status code is then taken from the first
 * line. The background path uses asynchronous DNS and keeps pending callbacks per URL in a locked
 * dictionary, so simultaneous checks of one URL share one request.
 */
using System;
using System.Collections.Generic;

using System.Net;
using System.Net.Sockets;
using System.Text;

using UnityEngine;

public static class WebRequest
{
    /// <summary>
    /// Maps each URL being checked to the combined delegate of all callers waiting on it. It is
    /// locked on every access because answers arrive on DNS callback threads.
    /// </summary>
    private static Dictionary<string, FileExistsOnServerCallback> callbacks = new Dictionary<string, FileExistsOnServerCallback>();

    /// <summary>
    /// Returns the raw header text, or null when resolution or the request fails; a malformed URL
    /// throws from the Uri constructor.
    /// </summary>
    public static string MakeHeadRequest(string url)
	{
        Uri uri = new Uri(url);
        IPEndPoint target = ResolveDomainName(uri);
        if (target != null)
        {
            return ExecuteHeadRequest(target, uri);
        }
        return null;
    }

    private static string ExecuteHeadRequest(IPEndPoint target, Uri uri)
    {
        // The finally block closes the client on every path, including the returns inside the try.
        TcpClient tc = new TcpClient();
        try
        {
            tc.Connect(target);
            string request = string.Empty;

            // PathAndQuery keeps the query string, so /a.png?x=1 is sent as HEAD /a.png?x=1
            // HTTP/1.1.
            request += "HEAD " + uri.PathAndQuery + " HTTP/1.1\r\n";
            request += "Host: " + uri.Host + "\r\n";
            request += "\r\n";

            using (NetworkStream stream = tc.GetStream())
            {
                byte[] bytes = Encoding.ASCII.GetBytes(request);
                stream.Write(bytes, 0, bytes.Length);

                if (stream.CanRead)
                {

                    byte[] resBytes = new byte[1024];
                    List<byte> bytesOfData = new List<byte>();

                    // a HEAD answer is its headers alone: read up to the blank line that ends them
                    int size = 1024;
                    // The loop also ends when Read returns 0 because the server closed. The whole
                    // list is decoded again on each pass so that a terminator split across two
                    // reads is still found.
                    while (size > 0 && Encoding.ASCII.GetString(bytesOfData.ToArray()).IndexOf("\r\n\r\n") < 0)
                    {
                        size = stream.Read(resBytes, 0, 1024);
                        // Only the bytes actually read are appended, so a short read adds nothing
                        // left over from earlier reads.
                        bytesOfData.AddRange(new ArraySegment<byte>(resBytes, 0, size));
                    }

                    return Encoding.ASCII.GetString(bytesOfData.ToArray());
                }
                else
                {
                    return null;
                }
            }
        }
        catch
        {
            return null;
        }
        finally
        {
            tc.Close();
        }
    }

    private static IPEndPoint ResolveDomainName(Uri uri)
    {
        try
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                IPAddress[] hostAddresses = Dns.GetHostAddresses(uri.Host);
                // When the URL gives no port, uri.Port is the scheme default, 80 for http. An
                // empty address list throws here and is caught as null.
                return new IPEndPoint(hostAddresses[0], uri.Port);
            }
            else
            {
                return null;
            }

        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// When the lookup starts, nameResolved is called later from DnsResponse. With no network or a
    /// bad URL, it is called at once with a null endpoint.
    /// </summary>
    public static void BeginResolveDomainName(string url, DnsNameResolvedCallback nameResolved)
    {
        try
        {
            Uri uri = new Uri(url);

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Dns.BeginGetHostAddresses(uri.Host, new AsyncCallback(DnsResponse), new object[] { nameResolved, url });
                return;
            }
        }
        catch
        {

        }
        if (nameResolved != null)
            nameResolved(null, url);
    }

    private static void DnsResponse(IAsyncResult result)
    {
        // The indices match the array built in BeginResolveDomainName: 0 is the callback and 1 is
        // the URL.
        object[] parameters = (object[])result.AsyncState;
        DnsNameResolvedCallback nameResolved = (DnsNameResolvedCallback)parameters[0];
        string url = (string)parameters[1];
        IPEndPoint endpoint = null;

        try
        {
            IPAddress[] hostAddresses = Dns.EndGetHostAddresses(result);
            endpoint = new IPEndPoint(hostAddresses[0], new Uri(url).Port);

            if (nameResolved != null)
                nameResolved(endpoint, url);
        }
        catch
        {
            // The endpoint check stops an exception thrown inside nameResolved from causing a
            // second call with null.
            if (endpoint == null && nameResolved != null)
                nameResolved(null, url);
        }
    }

    private static void BeginMakeHeadRequest(string url)
    {
        BeginResolveDomainName(url, new DnsNameResolvedCallback(NameResolvedCallback));
    }

    /// <summary>
    /// This runs on the DNS callback thread, so the HEAD request blocks that thread. Each outcome
    /// takes the waiting callbacks once and passes true only for status 200.
    /// </summary>
    private static void NameResolvedCallback(IPEndPoint endpoint, string originalUrl)
    {
        if (endpoint != null)
        {
            string response = ExecuteHeadRequest(endpoint, new Uri(originalUrl));
            if (response != null)
            {
                string statusCode = ExtractResponseCode(response);
                TakeCallback(originalUrl)(statusCode == "200");
                return;
            }
        }
        TakeCallback(originalUrl)(false);
    }

    // Takes out the callbacks that wait for the url's answer.
    private static FileExistsOnServerCallback TakeCallback(string url)
    {
        lock (callbacks)
        {
            // The entry was added in BeginFileExistsOnServer before the request started. Removing
            // it lets a later check of the same URL start a new request.
            FileExistsOnServerCallback callback = callbacks[url];
            callbacks.Remove(url);
            return callback;
        }
    }

    // A check of an address that is already being checked waits for that check's answer.
    public static void BeginFileExistsOnServer(string url, FileExistsOnServerCallback existCallback)
    {
        lock (callbacks)
        {
            FileExistsOnServerCallback waiting;
            if (callbacks.TryGetValue(url, out waiting))
            {
                // Delegate addition chains the callbacks, and invoking the result runs them in the
                // order they were added.
                callbacks[url] = waiting + existCallback;
                return;
            }
            callbacks[url] = existCallback;
        }
        // The request starts after the lock is released, so DNS and network work never run under
        // it.
        BeginMakeHeadRequest(url);
    }

    public static bool FileExistsOnServer(string url)
    {
        string response = WebRequest.MakeHeadRequest(url);
        if (response != null)
        {
            string statusCode = ExtractResponseCode(response);
            // Only an exact 200 counts, so a redirect such as 301 reports false.
            return statusCode == "200";
        }
        return false;
    }

    /// <summary>
    /// Returns the middle field of the first line: HTTP/1.1 200 OK gives 200. A status line with a
    /// multi-word reason, such as 404 Not Found, splits into four fields and returns null.
    /// </summary>
    public static string ExtractResponseCode(string httpResponse)
    {
        string[] split = httpResponse.Split(new char[] { '\n' });
        if (split.Length > 0)
        {
            string[] firstLine = split[0].Split(new char[] { ' ' });
            if (firstLine.Length == 3)
                return firstLine[1];
        }
        return null;
    }

    public delegate void DnsNameResolvedCallback(IPEndPoint endpoint, string originalUrl);
    public delegate void FileExistsOnServerCallback(bool result);
    public delegate void HeadRequestCompletedCallback(string headers);
}
