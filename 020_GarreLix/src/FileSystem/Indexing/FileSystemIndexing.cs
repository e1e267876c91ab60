/*
 * Maps index keys to disk offsets: IndexRecord keeps an offset as a compact byte array, reads its
 * ID from a buffer, and loads the linked object from its page store. LoadNode reads the block at
 * Offset, so KeyBytes and PageStore must be set before it is called.
 */
using System;
using System.Collections.Generic;
using GarreLix.BPlusTree64;

namespace GarreLix.FileSystem.Indexing
{
    public interface IIndexEntry
    {
        byte[] ID { get; set; }
        long Offset { get; set; }
    }

    public enum StorageMode
    {
        Open = 0,
        Create = 1,
        Append = 2
    }

    public class IndexRecord: IIndexEntry
    {
        byte[] _ID;
        byte[] _DiskPointer;
        private FileSystemIndex _FSI;
        public byte[] ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public byte[] KeyBytes
        {
            get { return _DiskPointer; }
            set { _DiskPointer = value; }
        }

        public long Offset
        {
            get
            {
                long _lp = 0;
                long _multiple = 1;
                // Reads KeyBytes big-endian, with the last byte least significant: {0x01,0x02}
                // gives 2 + 1*256 = 258, and an empty array gives 0.
                for (int i = KeyBytes.Length - 1; i >= 0; i--)
                {
                    _lp = _lp + KeyBytes[i] * _multiple;
                    _multiple = _multiple << 8;
                }
                return _lp;
            }
            set
            {
                Stack<byte> _bytes = new Stack<byte>();
                Stack<byte> _zeroes = new Stack<byte>();
                long _var = value;
                // Takes all 8 bytes from the low end; zero bytes wait in _zeroes until a nonzero
                // byte follows, so high zero bytes are dropped. ToArray lists the stack top first,
                // giving the most significant byte first: 256 yields {0x01,0x00}, and 0 yields an
                // empty array.
                for (int i = 0; i < 8; i++)
                {
                    byte _byte = (byte)(_var & 0xFF);
                    if (_byte != 0)
                    {
                        while (_zeroes.Count > 0) _bytes.Push(_zeroes.Pop());
                        _bytes.Push(_byte);
                    }
                    else _zeroes.Push(_byte);
                    _var = _var >> 8;
                }
                KeyBytes = _bytes.ToArray();
            }
        }

        public FileSystemIndex PageStore
        {
            get { return _FSI; }
            set { _FSI = value; }
        }

        public void Deserialize(byte[] buffer, int startIndex, out string errorMessage) //Fills the object from a bufer on disk
        {
            int _ptr = startIndex;
            int _size = BufferConverter.ToInt32(buffer, _ptr);
            // Compares against the whole buffer length, not the bytes after startIndex; on failure
            // ID is left unchanged.
            if (_size > buffer.Length)
            {
                errorMessage = ("Incoming buffer is not large enough for the size read from the storage: " + _size);
                return;
            }
            errorMessage = "";
            _ptr += 4;
            // A single length byte precedes the ID, so an ID holds at most 255 bytes.
            int _int32 = buffer[_ptr];
            ID = new byte[_int32];
            _ptr++;
            Buffer.BlockCopy(buffer, _ptr, ID, 0, _int32);
        }

        public LinkBase LoadNode()  //Reads the object pointer and instantiates an in-memory fully loaded object from such pointer
        {
            byte[] _IndexMethodData = PageStore.ReadBlock(Offset);
            LinkBase __FSI_Object = LinkBase.CreateByKind(_IndexMethodData, 0);
            if (__FSI_Object == null) throw new Exception("Either the file is corrupted or the data type is nto registered");
            // Only a block whose first byte is 0 is deserialized from index 1 and tied back to
            // this Offset; other kinds are returned as CreateByKind built them.
            if (_IndexMethodData[0] == 0)
            {
                string _errMsg;  //it is a native data type, deserialize
                __FSI_Object.Deserialize(_IndexMethodData, 1, out _errMsg);
                __FSI_Object.Offset = Offset;
                __FSI_Object.IsActive = false;
            }
            return __FSI_Object;
        }
    }

}
