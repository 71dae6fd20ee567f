/*
 * Writes a Windows shortcut through the late-bound WScript.Shell COM object, setting the target
 * and each optional property that is not null.
 */
using System;
using System.Runtime.InteropServices;

namespace Dralaza.Pos.Framework.Utils
{
    /// <summary>
    /// Makes a Windows shortcut (.lnk) through the Windows Script Host; Windows only.
    /// </summary>
    public static class Shortcut
    {
        public static void Create(string shortcutPath, string targetPath, string arguments, string workingDirectory,
            string description, string hotkey, string iconLocation)
        {
            // Other systems stop here with a plain message before any COM lookup is tried.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                throw new PlatformNotSupportedException("Shortcuts are made on Windows only");

            dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell"));
            dynamic shortcut = shell.CreateShortcut(shortcutPath);
            shortcut.TargetPath = targetPath;
            // Null leaves a property as the shortcut object already holds it, while an empty
            // string sets it to empty.
            if (arguments != null) shortcut.Arguments = arguments;
            if (workingDirectory != null) shortcut.WorkingDirectory = workingDirectory;
            if (description != null) shortcut.Description = description;
            if (hotkey != null) shortcut.Hotkey = hotkey;
            if (iconLocation != null) shortcut.IconLocation = iconLocation;
            // The file is written only by Save.
            shortcut.Save();
        }
    }
}
