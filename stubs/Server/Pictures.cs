// Stands in for the city card server: draws its pictures (profile photos, office pictures) as
// small PNG files in code, so the repository holds no binary files.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace BriraLio.Server
{
    public static class Pictures
    {
        /// <summary>
        /// An RGB PNG of the colour ("#RRGGBB"): a portrait shows a lighter head and shoulders,
        /// any other picture lighter diagonal stripes.
        /// </summary>
        public static byte[] Png(string color, int width, int height, bool portrait)
        {
            var rgb = Convert.FromHexString(color.TrimStart('#'));
            var raw = new byte[(width * 3 + 1) * height];
            for (int y = 0, i = 0; y < height; y++)
            {
                raw[i++] = 0;
                for (int x = 0; x < width; x++)
                {
                    double dx = x - width / 2.0, head = y - height * 0.38, body = y - height;
                    bool light = portrait
                        ? dx * dx + head * head < width * width * 0.04 || Math.Pow(dx / (width * 0.4), 2) + Math.Pow(body / (height * 0.38), 2) < 1
                        : (x + y) / 16 % 2 == 0;
                    for (int c = 0; c < 3; c++)
                    {
                        raw[i++] = light ? (byte)((rgb[c] + 2 * 255) / 3) : rgb[c];
                    }
                }
            }
            using var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            using (var data = new MemoryStream())
            {
                using (var zlib = new ZLibStream(data, CompressionLevel.Optimal))
                {
                    zlib.Write(raw);
                }
                Chunk(png, "IDAT", data.ToArray());
            }
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        /// <summary>
        /// MIME type told by the first bytes: PNG, JPEG, else plain bytes.
        /// </summary>
        public static string ContentType(byte[] picture) =>
            picture.Length > 3 && picture[0] == 0x89 && picture[1] == (byte)'P' ? "image/png" :
            picture.Length > 2 && picture[0] == 0xFF && picture[1] == 0xD8 ? "image/jpeg" : "application/octet-stream";

        private static void Chunk(Stream png, string type, byte[] data)
        {
            var buffer = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(buffer, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buffer, 4);
            data.CopyTo(buffer, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= buffer[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            BinaryPrimitives.WriteUInt32BigEndian(buffer.AsSpan(data.Length + 8), ~crc);
            png.Write(buffer);
        }
    }
}
