using System.IO;

/// <summary>
/// The triangle part of a packed mesh: the index count (Int16), the bits per index (byte), then
/// the indices packed least significant bit first, as MeshUnParser packs positions.
/// </summary>
public static class TriSerializer
{
    public static int[] ReadTris(BinaryReader reader)
    {
        int count = reader.ReadInt16();
        int bits = reader.ReadByte();
        if (count == 0 || bits == 0)
        {
            return new int[count];
        }
        int[] values = MeshUnParser.UnpackBits(reader.ReadBytes((count * bits + 7) / 8), bits);
        int[] tris = new int[count];
        System.Array.Copy(values, tris, count);
        return tris;
    }
}
