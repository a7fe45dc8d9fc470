/*
 * Rebuilds Unity meshes from a compact binary layout stored in TextAsset bytes and shares each
 * result among the objects that reference the same asset. BytesLinkContainer calls Unpack from
 * Awake and Decrement from OnDestroy. Unpack either reuses a cached mesh and raises its count, or
 * decodes a new mesh with BytesConvertToMesh. Decrement drops the cache entry when the count
 * reaches zero. Decoding reads vertices in packs that share one depth, fills colors, UVs and bone
 * weights per pack, and hands the finished mesh to SetMesh.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MeshUnParser : MonoBehaviour {

    /// <summary>
    /// Cache entry pairing a decoded mesh with how many live containers use it. The count starts at
    /// 1 because the entry is created for the container that triggered decoding.
    /// </summary>
    public class MeshNum
    {
        public Mesh mesh;
        public int num;

        public MeshNum(Mesh m)
        {
            mesh = m;
            num = 1;
        }
    }
    /// <summary>
    /// Shared by all containers and keyed by the TextAsset reference. Whichever method runs first
    /// creates it.
    /// </summary>
    public static Dictionary<TextAsset, MeshNum> UnPackedMeshes;

    /// <summary>
    /// Each counted call must be matched by one Decrement. A null link only logs an error and
    /// registers nothing. A cache hit assigns the same Mesh instance, so edits to it show on every
    /// object built from that asset.
    /// </summary>
    public static void Unpack(BytesLinkContainer blink)
    {
        TextAsset t = blink.link;
        if (t == null)
        {
            Debug.LogError("link is empty");
            return;
        }
        if(UnPackedMeshes==null)
        {
            UnPackedMeshes = new Dictionary<TextAsset, MeshNum>();
        }
        if(UnPackedMeshes.ContainsKey(t))
        {
            UnPackedMeshes[t].num++;
            SetMesh(blink.transform, UnPackedMeshes[t].mesh);
            Debug.Log("contains");
        }
        else
        {
            // The new mesh is read back from the object rather than returned, and it is cached
            // only when one is found.
            BytesConvertToMesh(blink);
            Mesh mesh = GetMesh(blink.transform);
            if (mesh != null)
            {
                UnPackedMeshes.Add(t, new MeshNum(mesh));
            }
            Debug.Log("new");

        }
    }
    /// <summary>
    /// Null or unknown links are ignored. At zero the entry is removed so the cache no longer holds
    /// the mesh, and Unity is then asked to unload assets nothing references.
    /// </summary>
    public static void Decrement(BytesLinkContainer blink)
    {
        TextAsset t = blink.link;
        if (UnPackedMeshes == null)
        {
            UnPackedMeshes = new Dictionary<TextAsset, MeshNum>();
        }
        if (t != null && UnPackedMeshes.ContainsKey(t))
        {
            UnPackedMeshes[t].num--;
            if (UnPackedMeshes[t].num == 0)
            {
                UnPackedMeshes.Remove(t);
                Resources.UnloadUnusedAssets();
                Debug.Log("unload");
            }
        }
    }

    /// <summary>
    /// Stream layout: a flag byte (bit 0 UVs, bit 1 colors, bit 2 bone weights), then an optional
    /// bone count with bind poses, a signed 16-bit total vertex count, a submesh count byte and one
    /// pack-count byte per submesh, followed by the packs. Packs fill the vertex array
    /// consecutively across all submeshes, and their triangles are gathered per submesh.
    /// </summary>
    public static void BytesConvertToMesh( BytesLinkContainer currObj)
    {
        Transform currTrans = currObj.transform;
        TextAsset thisTxt = currObj.link;
        if (thisTxt == null)
        {
            Debug.LogError("link is empty");
            return;
        }
        BinaryReader reader = new BinaryReader(new MemoryStream(thisTxt.bytes));
        Mesh mesh = new Mesh();
        byte flag = reader.ReadByte();
        bool UV = (flag & 0x1) == 0x1;
        bool Colors = (flag & 0x2) == 0x2;
        bool Weight = (flag & 0x4) == 0x4;
        int bonesCount = 0;
        if (Weight)
        {
            bonesCount = reader.ReadByte();
            Debug.Log(bonesCount);

            Matrix4x4[] bp = new Matrix4x4[bonesCount];
            for (int i = 0; i < bonesCount; ++i)
            {
                // Matrix4x4 takes columns here. The first two float pairs form the 2x2 linear part
                // and the last pair is the X/Y translation, with Z kept as identity.
                bp[i] = new Matrix4x4(new Vector4(reader.ReadSingle(), reader.ReadSingle(),0,0),
                new Vector4(reader.ReadSingle(), reader.ReadSingle(), 0, 0),
                new Vector4(0, 0, 1, 0),
                new Vector4(reader.ReadSingle(), reader.ReadSingle(), 0, 1));
            }
            mesh.bindposes = bp;
        }
        // Bits per packed bone index, used only when weights are present. For example, 5 bones
        // give log2(5)+1 = 3.32, truncated to 3 bits, enough for indices 0 to 4.
        int boneIndexBits = (int)(Mathf.Log(bonesCount, 2) + 1);
        int vlen = reader.ReadInt16();
        Vector3[] vertex = new Vector3[vlen];
        // The still-zeroed vertices are assigned now so that SetTriangles below accepts indices up
        // to vlen. The setter copies the array, so the filled positions are assigned again at the
        // end.
        mesh.vertices = vertex;
        int subMeshCount = reader.ReadByte();
        mesh.subMeshCount = subMeshCount;

        int[] subMeshCounts = new int[subMeshCount];
        int i1;
        for (i1 = 0; i1 < subMeshCount; ++i1)
        {
            subMeshCounts[i1] = reader.ReadByte();
        }

        Color[] colors = Colors?new Color[vlen]:null;


        Vector2[] uvs = UV ? new Vector2[vlen] : null;
        BoneWeight[] weights = Weight? new BoneWeight[vlen]:null;
        // Index in vertex of the current pack's first vertex; it keeps growing across submeshes.
        int vAddOff = 0;
        for (int subMesh = 0; subMesh < subMeshCount; ++subMesh)
        {

            List<int> tempTris = new List<int>(vlen);
            for (int subPack = 0; subPack < subMeshCounts[subMesh]; ++subPack)
            {

                // Each pack holds, in order: a depth byte, the vertex count, an optional single
                // flag, a color or a UV mapping, a position base with bit widths, packed X and Y
                // offsets, optional weights, and triangles. A depth byte of 25 gives z = -0.25.
                float z = -reader.ReadByte() / 100f;
                int length = reader.ReadInt16();


                // single is read only when both UVs and colors exist, and then a pack carries
                // either one flat color or a UV mapping, never both; the UVs of flat-color packs
                // stay (0,0). With colors alone it stays true, so every pack gets a flat color.
                bool single = true;
                
                if (UV)
                {
                    if (Colors)
                    {
                        single = reader.ReadBoolean();
                    }
                }

                Color thisColor;
                if (Colors)
                {
                    if (single)
                    {
                        // Bytes 255, 128, 0, 255 give (1, 0.502, 0, 1). Packs whose single flag is
                        // false leave their colors at the default (0,0,0,0).
                        thisColor = new Color(reader.ReadByte() / 255f,
                                                reader.ReadByte() / 255f,
                                                reader.ReadByte() / 255f,
                                                reader.ReadByte() / 255f);
                        for (int i = vAddOff; i < vAddOff + length; ++i)
                        {
                            colors[i] = thisColor;
                        }
                    }
                }
                Vector2 start=Vector2.zero,
                        diapXAxis = Vector2.zero,
                        diapYAxis = Vector2.zero;
                if (UV)
                {
                    if(!single||!Colors)
                    {
                        start = new Vector2(reader.ReadInt16(), reader.ReadInt16());
                        diapXAxis = new Vector2(reader.ReadSingle(), reader.ReadSingle());
                        diapYAxis = new Vector2(reader.ReadSingle(), reader.ReadSingle());
                    }

                }

                // Positions are unsigned bit-packed offsets from a 16-bit base, so coordinates are
                // whole numbers. For example, 5 vertices with xbits 6 need 30 bits, stored in
                // (30+7)/8 = 4 bytes, which UnpackBits splits into 32/6 = 5 values; any padding
                // values past length are ignored.
                float startDotX = reader.ReadInt16();
                float startDotY = reader.ReadInt16();
                int xbits = reader.ReadByte();
                int ybits = reader.ReadByte();
                byte[] packedX = reader.ReadBytes((length * xbits + 7) / 8);
                byte[] packedY = reader.ReadBytes((length * ybits + 7) / 8);

                int[] xValue = UnpackBits(packedX, xbits);
                int[] yValue = UnpackBits(packedY, ybits);
                for (int i = 0; i < length; ++i)
                {
                    vertex[vAddOff + i] = new Vector3(startDotX + xValue[i], startDotY + yValue[i], z);
                }

                if (Weight)
                {
                    // Each vertex first has a 2-bit count of extra bones (0 to 3). Then come all
                    // bone indices for the pack, then one weight byte per extra bone, which is why
                    // packedBonesSize - length bytes are read.
                    int packedSize = (length * 2 + 7) / 8;
                    byte[] packedSizeBytes = reader.ReadBytes(packedSize);
                    int[] extraInfluences = UnpackBits(packedSizeBytes, 2);

                    int packedBonesSize = 0;
                    for (int i = 0; i < length; ++i)
                    {
                        packedBonesSize += extraInfluences[i] + 1;
                    }
                    packedSize = (packedBonesSize * boneIndexBits + 7) / 8;
                    packedSizeBytes = reader.ReadBytes(packedSize);
                    int[] unpackedBones = UnpackBits(packedSizeBytes, boneIndexBits);

                    packedSizeBytes= reader.ReadBytes(packedBonesSize - length);

                    int off = 0;
                    int off2 = 0;
                    // off walks the bone indices and off2 walks the weight bytes. Only bCount
                    // weights are stored, and the last weight is 1 minus the others: bytes 128 and
                    // 64 with three bones give 0.502, 0.251 and 0.247.
                    for(int i =0; i<length; ++i)
                    {
                        int bCount = extraInfluences[i];
                        BoneWeight bw = new BoneWeight();
                        bw.boneIndex0 = unpackedBones[off++];
                        if (bCount > 0)
                        {
                            bw.boneIndex1 = unpackedBones[off++];
                            bw.weight0 = packedSizeBytes[off2++] / 255f;
                            if (bCount > 1)
                            {
                                bw.boneIndex2 = unpackedBones[off++];
                                bw.weight1 = packedSizeBytes[off2++] / 255f;
                                if (bCount > 2)
                                {
                                    bw.boneIndex3 = unpackedBones[off++];
                                    bw.weight2 = packedSizeBytes[off2++] / 255f;
                                    bw.weight3 = 1.0f - bw.weight2- bw.weight1 - bw.weight0;
                                }
                                else
                                {
                                    bw.weight2 = 1.0f - bw.weight1 - bw.weight0;
                                }
                            }
                            else
                            {
                                bw.weight1 = 1.0f - bw.weight0;
                            }

                        }
                        else
                        {
                            bw.weight0 = 1.0f;
                        }

                        weights[vAddOff + i] = bw;
                    }
                }

                // UVs come after positions because they are derived from vertex. The mapping puts
                // start at UV (0.5, 0.5): start (10,20), diapXAxis (0.01,0), diapYAxis (0,0.01)
                // and vertex (60,20) give t (50,0) and UV (1, 0.5).
                if (UV)
                {
                    if(!single|| !Colors)
                    {
                        // A mapping that is all zeros places every vertex of the pack at UV (0,0).
                        if (start == diapXAxis && diapXAxis == diapYAxis && diapYAxis == Vector2.zero)
                        {
                            Vector2 center = Vector2.zero;
                            for (int i = vAddOff; i < vAddOff + length; ++i)
                            {
                                uvs[i] = center;
                            }
                        }
                        else
                        {
                            Vector2 center = Vector2.one / 2f;
                            for (int i = vAddOff; i < vAddOff + length; ++i)
                            {
                                Vector2 t = (Vector2)vertex[i] - start;
                                uvs[i] = center + t.x * diapXAxis + t.y * diapYAxis;
                            }
                        }
                    }


                }

                // Triangles are read from the same stream at exactly this point. They are
                // pack-local, so vAddOff shifts them into the shared vertex array.
                int[] subPackTris = TriSerializer.ReadTris(reader);
                for (int i = 0; i < subPackTris.Length; ++i)
                {
                    tempTris.Add(vAddOff + subPackTris[i]);
                }



                vAddOff += length;
            }

            mesh.SetTriangles(tempTris.ToArray(), subMesh);
        }

        mesh.vertices = vertex;
        mesh.uv = uvs;
        mesh.colors = colors;
        mesh.boneWeights = weights;


        // Bounds are recalculated because the vertices were replaced after the mesh was created.
        mesh.RecalculateBounds();

        SetMesh(currTrans, mesh);


        reader.Close();
    }
    /// <summary>
    /// Prefers a SkinnedMeshRenderer, then a MeshFilter, and adds a MeshFilter when neither exists,
    /// so GetMesh can find the mesh afterwards. Assigning sharedMesh makes no per-object copy.
    /// </summary>
    public static void SetMesh(Transform t, Mesh m)
    {
        SkinnedMeshRenderer sk = t.GetComponent<SkinnedMeshRenderer>();
        if (sk != null)
        {
            sk.sharedMesh = m;
        }
        else
        {
            MeshFilter meshFilter = t.GetComponent<MeshFilter>();
            if (meshFilter != null)
            {
                meshFilter.sharedMesh = m;
            }
            else
            {
                MeshFilter MF= t.gameObject.AddComponent<MeshFilter>();
                MF.sharedMesh = m;
            }
        }
    }
    /// <summary>
    /// Uses the same lookup order as SetMesh and returns null when the object has neither
    /// component.
    /// </summary>
    public static Mesh GetMesh(Transform t)
    {
        SkinnedMeshRenderer sk = t.GetComponent<SkinnedMeshRenderer>();
        if (sk != null)
        {
            return sk.sharedMesh;
        }
        else
        {
            MeshFilter meshFilter = t.GetComponent<MeshFilter>();
            if (meshFilter != null)
            {
                return meshFilter.sharedMesh;
            }
        }
        return null;
    }

    /// <summary>
    /// Splits bytes into n-bit unsigned values, least significant bits first: with n = 4, byte 33
    /// gives 1 then 2. n must be at least 1, and values up to 24 keep every shifted byte inside a
    /// signed int.
    /// </summary>
    public static int[] UnpackBits(byte[] packed, int n)
    {
        int[] unpacked = new int[(packed.Length * 8) / n]; // unpacked value count
        int mask = (1 << n) - 1;

        // Scan through bytes, converting them to ints
        int unpI = 0;
        int buffer = 0;
        int bCount = 0;
        for (int i = 0; i < packed.Length; ++i)
        {
            buffer += packed[i] << bCount; // store in buffer
            bCount += 8; // increament bit count

            while (bCount >= n) // while we have enough bits
            {
                unpacked[unpI] = buffer & mask; // mask out a new value
                unpI++; // increment unpacked count
                buffer >>= n; // dequeue n bits from the buffer
                bCount -= n; // decrement bit count
            }
        }
        return unpacked;
    }
}
