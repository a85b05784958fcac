using System;
using System.Collections.Generic;

using System.Net;
using System.Net.Sockets;
using System.Text;

using UnityEngine;

public static class WebRequest
{
    private static Dictionary<string, FileExistsOnServerCallback> callbacks = new Dictionary<string, FileExistsOnServerCallback>();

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
        try
        {
            TcpClient tc = new TcpClient();
            tc.Connect(target);
            string request = string.Empty;

            request += "HEAD " + uri.LocalPath + " HTTP/1.1\r\n";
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

                    int size = 1024;
                    while (size == 1024)
                    {
                        size = stream.Read(resBytes, 0, 1024);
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
    }

    private static IPEndPoint ResolveDomainName(Uri uri)
    {
        try
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                IPAddress[] hostAddresses = Dns.GetHostAddresses(uri.Host);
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

    public static void BeginResolveDomainName(string url, DnsNameResolvedCallback nameResolved)
    {
        try
        {
            Uri uri = new Uri(url);

            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Dns.BeginGetHostAddresses(uri.Host, new AsyncCallback(DnsResponse), new object[] { nameResolved, url });
            }
        }
        catch
        {

        }
    }

    private static void DnsResponse(IAsyncResult result)
    {
        object[] parameters = (object[])result.AsyncState;
        DnsNameResolvedCallback nameResolved = (DnsNameResolvedCallback)parameters[0];
        string url = (string)parameters[1];

        try
        {
            IPAddress[] hostAddresses = Dns.EndGetHostAddresses(result);

            if (nameResolved != null)
                nameResolved(new IPEndPoint(hostAddresses[0], new Uri(url).Port), url);
        }
        catch
        {
            if (nameResolved != null)
                nameResolved(null, url);
        }
    }

    private static void BeginMakeHeadRequest(string url)
    {
        BeginResolveDomainName(url, new DnsNameResolvedCallback(NameResolvedCallback));
    }

    private static void NameResolvedCallback(IPEndPoint endpoint, string originalUrl)
    {
        if (endpoint != null)
        {
            string response = ExecuteHeadRequest(endpoint, new Uri(originalUrl));
            if (response != null)
            {
                string statusCode = ExtractResponseCode(response);
                callbacks[originalUrl](statusCode == "200");
                callbacks.Remove(originalUrl);
                return;
            }
        }
        callbacks[originalUrl](false);
        callbacks.Remove(originalUrl);
    }

    public static void BeginFileExistsOnServer(string url, FileExistsOnServerCallback existCallback)
    {
        callbacks[url] = existCallback;
        BeginMakeHeadRequest(url);
    }

    public static bool FileExistsOnServer(string url)
    {
        string response = WebRequest.MakeHeadRequest(url);
        if (response != null)
        {
            string statusCode = ExtractResponseCode(response);
            return statusCode == "200";
        }
        return false;
    }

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
