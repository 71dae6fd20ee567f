/*
 * Rejects an upload unless its lower-cased extension is a key of the table below and its opening
 * bytes match a prefix listed under that key, throwing a validation error keyed "image" otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dralaza.Pos.Framework.Exceptions;
using Microsoft.AspNetCore.Http;

namespace Dralaza.Pos.Framework.Utils
{
    /// <summary>Accepts an upload only when it is a JPEG, PNG, GIF or BMP image by name and content.</summary>
    public static class ImageUtil
    {
        private static readonly Dictionary<string, byte[][]> Signatures = new Dictionary<string, byte[][]>
        {
            [".jpg"] = new[] { new byte[] { 0xFF, 0xD8, 0xFF } },
            [".jpeg"] = new[] { new byte[] { 0xFF, 0xD8, 0xFF } },
            [".png"] = new[] { new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A } },
            [".gif"] = new[] { new byte[] { 0x47, 0x49, 0x46, 0x38 } },
            [".bmp"] = new[] { new byte[] { 0x42, 0x4D } }
        };

        public static void Validate(IFormFile file)
        {
            var extension = Path.GetExtension(file?.FileName ?? "").ToLowerInvariant();
            // Eight bytes is the length of the longest prefix in the table.
            var header = new byte[8];
            var read = 0;
            if (file != null && Signatures.ContainsKey(extension))
            {
                using var stream = file.OpenReadStream();
                read = stream.Read(header, 0, header.Length);
            }

            // The read >= s.Length test stops a file shorter than a prefix from matching on the
            // zero-filled buffer; a null file or an unlisted extension such as ".txt" fails the
            // lookup without its stream ever being opened.
            if (!Signatures.TryGetValue(extension, out var signatures) || !signatures.Any(s => read >= s.Length && header.Take(s.Length).SequenceEqual(s)))
                throw new DralazaPosValidationException(new Dictionary<string, string> { ["image"] = "The file is not a JPEG, PNG, GIF or BMP image" });
        }
    }
}
