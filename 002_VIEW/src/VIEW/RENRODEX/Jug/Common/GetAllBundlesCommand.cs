/*
 * Turns a newline-separated list of bundle locations into one "COMMAND_GET_OBJECT_PACK" dispatch
 * per .unity3d bundle, each carrying a two-element array of that name and the location. LoadLine
 * picks a route from the text before the first colon: no colon means a path relative to the game,
 * http or https a web URL, file a local file, and folder every .unity3d file in a directory. Bad
 * entries are logged and skipped, so the remaining lines still load.
 */
using strange.extensions.command.impl;
using System;
using System.IO;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class GetAllBundlesCommand : EventCommand
    {
        public override void Execute()
        {
            string bundleList = evt.data as string;
            if (String.IsNullOrEmpty(bundleList))
            {
                return;
            }

            // All three line-ending forms are split on, and empty entries are dropped, so
            // "a.unity3d\r\n\r\nb.unity3d" yields exactly two lines.
            string[] bundlePathArray = bundleList.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in bundlePathArray)
            {
                LoadLine(line);
            }
        }

        private void LoadLine(string line)
        {
            line = line.Trim();
            Debug.Log("Loading: " + line);

            //  if we don't detect a protocol in the string, download file as relative to the game (i.e. assumed that the game is running on a web server and the bundles are accessible relative to the game)
            if (!line.Contains(":"))
            {
                DownloadRelativePathBundleFromTheWeb(line);
                return;
            }

            //  find the protocol
            string protocol = line.Substring(0, line.IndexOf(":"));
            switch (protocol)
            {
                case "https":
                case "http":
                    DownloadBundleFromTheWeb(line);
                    break;
                case "file":
                    LoadBundleFromStorage(line);
                    break;
                case "folder":
                    LoadFolderContents(line);
                    break;
                default:
                    Debug.LogError("Unknown path: " + line);
                    break;
            }
        }

        private void DownloadRelativePathBundleFromTheWeb(string url)
        {

            //  check file extension
            if (!CheckFileExtension(url))
            {
                return;
            }

            dispatcher.Dispatch("COMMAND_GET_OBJECT_PACK", new string[] { "COMMAND_GET_OBJECT_PACK", url });
        }

        private void DownloadBundleFromTheWeb(string url)
        {
            //  check file extension
            if (!CheckFileExtension(url))
            {
                return;
            }

            dispatcher.Dispatch("COMMAND_GET_OBJECT_PACK", new string[] { "COMMAND_GET_OBJECT_PACK", url });
        }

        private void LoadBundleFromStorage(string path)
        {
            if (!path.StartsWith("file:///"))
            {
                Debug.LogError("Incorrect file format, please start it with: file:///\nPath entered: " + path);
                return;
            }

            if (!CheckFileExtension(path))
            {
                return;
            }

            //  replace \ with proper /
            path = path.Replace("\\", "/");

            dispatcher.Dispatch("COMMAND_GET_OBJECT_PACK", new string[] { "COMMAND_GET_OBJECT_PACK", path });
        }

        private void LoadFolderContents(string path)
        {
            if (!path.StartsWith("folder:///"))
            {
                Debug.LogError("Incorrect folder format, please start it with: folder:///\nPath entered: " + path);
                return;
            }

            path = path.Replace("folder:///",string.Empty);

            if (Directory.Exists(path))
            {
                //  if directory exists, get all files
                string [] files = Directory.GetFiles(path,"*");

                //  iterate through all files and get the .unity3d files
                foreach (var file in files)
                {

                    //  get file extension
                    if (Path.GetExtension(file) == ".unity3d")
                    {
                        string newpath = file.Replace("\\", "/");
                        dispatcher.Dispatch("COMMAND_GET_OBJECT_PACK", new string[] { "COMMAND_GET_OBJECT_PACK", "file:///" + (newpath)});
                    }
                }

            }
            else
            {
                Debug.LogError("Directory does not exist: " + path);
            }
        }


        private bool CheckFileExtension(string path)
        {
            // The extension comparison is case-sensitive, so "a.UNITY3D" is rejected here.
            if (Path.GetExtension(path) != ".unity3d")
            {
                Debug.LogError("Missing file extension .unity3d on path:\n" + path);
                return false;
            }
            return true;
        }
}
}
