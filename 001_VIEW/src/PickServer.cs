/*
 * Chooses the server that accepts a TCP connection fastest. Pick pings each host retry times in
 * rounds, averages each host's timings and returns the id with the lowest average. Ping times one
 * connection attempt and returns infinity if anything in it throws. Everything blocks the calling
 * thread until all pings finish.
 */
using System;
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

public class PickServer{
    public static bool debug = false;

    public class Host
    {
        public string id;
        public string host;
        public int port;
    }

    public static string Pick(List<Host> hosts, int retry = 3)
    {
        // Rows are hosts and columns are rounds.
        double[,] pings = new double[hosts.Count, retry];

        for (int r = 0; r < retry; r++)
        {
            for (int i = 0; i < hosts.Count; i++)
            {
                pings[i, r] = Ping(hosts[i].host, hosts[i].port);// retry pings in quick succesion, try to avoid network optimization techniques
            }
        }

        double[] averagePings = new double[hosts.Count];

        for (int i = 0; i < hosts.Count; i++)
        {
            double total = 0;
            for (int r = 0; r < retry; r++)
            {
                total += pings[i, r];
            }

            // One infinite ping makes the whole average infinite; pings of 30, 50 and 40 ms give
            // 40. With retry 0 this is 0/0, NaN, so no host can beat index 0.
            averagePings[i] = total / retry;

            if (debug)
            {
                Debug.Log("PICKSERVER " + hosts[i].id + " avg: " + averagePings[i]);
            }
        }

        int minIndex = 0;
        // Strict less-than keeps the earlier host on ties. An empty list throws at the indexing
        // below.
        for (int i = 1; i < hosts.Count; i++)
        {
            if (averagePings[i] < averagePings[minIndex])
            {
                minIndex = i;
            }
        }

        string result = hosts[minIndex].id;

        if (debug)
        {
            Debug.Log("PICKSERVER choosing " + result);
        }

        return result;
    }

    private static double Ping(string host, int port)
    {
        try
        {
            // Resolved before the timer starts, so DNS time is not part of the measurement.
            IPAddress[] ipHostInfo = Dns.GetHostAddresses(host);

            IPEndPoint ipEndPoint;
            Socket tcpSocket;

            tcpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            if (debug)
            {
                Debug.Log("PICKSERVER Establishing Connection to " + host + " at " + Network.time);
            }
            // Connect to the remote endpoint.
            // start timer
            DateTime startTime = DateTime.Now;
            ipEndPoint = new IPEndPoint(ipHostInfo[0], port);
            IAsyncResult result = tcpSocket.BeginConnect(ipEndPoint, null, null);
            // Failing to connect within 2000 ms does not throw: the elapsed time, about 2000 ms,
            // is returned as a normal result.
            bool success = result.AsyncWaitHandle.WaitOne(2000, true);
            if (success) tcpSocket.EndConnect(result);

            // stop timer
            DateTime endTime = DateTime.Now;
            
            double totalTime =  (endTime - startTime).TotalMilliseconds;

            if (debug)
            {
                Debug.Log("PICKSERVER Connection established to " + host + " took: " + totalTime);
            }

            tcpSocket.Close();

            return totalTime;
        }
        catch
        {
            return Mathf.Infinity;
        }

    }
}
