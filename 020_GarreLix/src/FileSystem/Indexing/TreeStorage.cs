using System;
using System.IO;

namespace GarreLix.FileSystem.Indexing
{
    /// <summary>
    /// A store of blocks addressed by their offset in a file.
    /// </summary>
    public abstract class FileSystemIndex
    {
        public abstract byte[] ReadBlock(long offset);
    }

    /// <summary>
    /// The page file of a KeyIndex, inside a stream from a base address on. A header (its size is
    /// given at creation) holds the root page address, the head of the free page list and the end
    /// of the used space; then come pages of PageSize bytes, each a 4-byte length and the stored
    /// bytes. A freed page holds -1 as length and the address of the next free page.
    /// </summary>
    public class TreeStorage : FileSystemIndex
    {
        /// <summary>
        /// Room for the largest entry: a 1-byte kind, a 4-byte size, a 1-byte key length, a key of
        /// 255 bytes, the 8-byte target and the 8-byte next page address.
        /// </summary>
        public const int PageSize = 4 + 1 + 4 + 1 + 255 + 8 + 8;

        private Stream stream;
        private long baseAddress;
        private int headerSize;
        private long rootPageAddress = -1;
        private long freePageAddress = -1;
        private long endAddress;

        private TreeStorage(Stream stream, long baseAddress)
        {
            this.stream = stream;
            this.baseAddress = baseAddress;
        }

        public static TreeStorage Create(Stream stream, int headerSize, long baseAddress)
        {
            TreeStorage storage = new TreeStorage(stream, baseAddress);
            storage.headerSize = headerSize;
            storage.endAddress = baseAddress + headerSize;
            storage.WriteHeader();
            return storage;
        }

        public static TreeStorage Load(Stream stream, long baseAddress)
        {
            TreeStorage storage = new TreeStorage(stream, baseAddress);
            byte[] header = storage.Read(baseAddress, 28);
            storage.rootPageAddress = BufferConverter.Restore(header, 0);
            storage.freePageAddress = BufferConverter.Restore(header, 8);
            storage.endAddress = BufferConverter.Restore(header, 16);
            storage.headerSize = BufferConverter.ToInt32(header, 24);
            return storage;
        }

        /// <summary>
        /// The page of the first entry, -1 when the index is empty.
        /// </summary>
        public long RootPageAddress
        {
            get { return rootPageAddress; }
            set { rootPageAddress = value; WriteHeader(); }
        }

        public byte[] GetPage(long address)
        {
            int length = BufferConverter.ToInt32(Read(address, 4), 0);
            if (length < 0 || length > PageSize - 4) throw new Exception("The page at " + address + " is free or damaged");
            return Read(address + 4, length);
        }

        public override byte[] ReadBlock(long offset)
        {
            return GetPage(offset);
        }

        public void StorePage(long address, byte[] buffer, int offset, int count)
        {
            if (count > PageSize - 4) throw new Exception("The data does not fit in a page: " + count + " bytes");
            byte[] page = new byte[4 + count];
            BufferConverter.Store(count, page, 0);
            Buffer.BlockCopy(buffer, offset, page, 4, count);
            Write(address, page);
        }

        /// <summary>
        /// Takes a page from the free list, or adds one at the end.
        /// </summary>
        public long CreateNewPage()
        {
            long address;
            if (freePageAddress != -1)
            {
                address = freePageAddress;
                freePageAddress = BufferConverter.Restore(Read(address + 4, 8), 0);
            }
            else
            {
                address = endAddress;
                endAddress += PageSize;
            }
            StorePage(address, new byte[0], 0, 0);
            WriteHeader();
            return address;
        }

        public void FreePage(long address)
        {
            byte[] page = new byte[12];
            BufferConverter.Store(-1, page, 0);
            BufferConverter.Store(freePageAddress, page, 4);
            Write(address, page);
            freePageAddress = address;
            WriteHeader();
        }

        /// <summary>
        /// Gives the free pages at the end of the used space back to the file, and flushes.
        /// </summary>
        public void DisposeFreeSpace()
        {
            bool trimmed = true;
            while (trimmed && freePageAddress != -1)
            {
                trimmed = false;
                long previous = -1;
                for (long address = freePageAddress; address != -1; )
                {
                    long next = BufferConverter.Restore(Read(address + 4, 8), 0);
                    if (address + PageSize == endAddress)
                    {
                        if (previous == -1) freePageAddress = next;
                        else Write(previous + 4, BitConverter.GetBytes(next));
                        endAddress = address;
                        trimmed = true;
                        break;
                    }
                    previous = address;
                    address = next;
                }
            }
            if (stream.Length > endAddress && baseAddress == 0) stream.SetLength(endAddress);
            WriteHeader();
            stream.Flush();
        }

        public void Shutdown()
        {
            WriteHeader();
            stream.Flush();
            stream = null;
        }

        private void WriteHeader()
        {
            byte[] header = new byte[headerSize];
            BufferConverter.Store(rootPageAddress, header, 0);
            BufferConverter.Store(freePageAddress, header, 8);
            BufferConverter.Store(endAddress, header, 16);
            BufferConverter.Store(headerSize, header, 24);
            Write(baseAddress, header);
        }

        private byte[] Read(long address, int count)
        {
            byte[] buffer = new byte[count];
            stream.Seek(address, SeekOrigin.Begin);
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) throw new EndOfStreamException("The index file ends at " + (address + read));
                read += n;
            }
            return buffer;
        }

        private void Write(long address, byte[] buffer)
        {
            stream.Seek(address, SeekOrigin.Begin);
            stream.Write(buffer, 0, buffer.Length);
        }
    }

    /// <summary>
    /// An index entry: a key (ID) that points at data (TargetOffset), kept on its own page
    /// (Offset) in a chain of pages in key order; Revision is the page before it in the chain.
    /// Serialized as a 4-byte size, a 1-byte key length, the key and the 8-byte target.
    /// </summary>
    public class LinkBase : IIndexEntry
    {
        public byte[] ID { get; set; }
        public long Offset { get; set; } = -1;
        public long Revision = -1;
        public long TargetOffset = -1;
        /// <summary>
        /// True while the entry has changes that are not written to its page.
        /// </summary>
        public bool IsActive = true;

        /// <summary>
        /// The kind byte that leads a stored entry; 0 is this native entry.
        /// </summary>
        public static LinkBase CreateByKind(byte[] buffer, int offset)
        {
            return buffer[offset] == 0 ? new LinkBase() : null;
        }

        /// <summary>
        /// The entry with headerSize free bytes before it and trailerSize after it.
        /// </summary>
        public byte[] Serialize(int headerSize, int trailerSize, out string errorMessage)
        {
            if (ID == null || ID.Length > 255)
            {
                errorMessage = "The key must hold 0 to 255 bytes";
                return null;
            }
            int size = 4 + 1 + ID.Length + 8;
            byte[] buffer = new byte[headerSize + size + trailerSize];
            BufferConverter.Store(size, buffer, headerSize);
            buffer[headerSize + 4] = (byte)ID.Length;
            Buffer.BlockCopy(ID, 0, buffer, headerSize + 5, ID.Length);
            BufferConverter.Store(TargetOffset, buffer, headerSize + 5 + ID.Length);
            errorMessage = "";
            return buffer;
        }

        public void Deserialize(byte[] buffer, int startIndex, out string errorMessage)
        {
            int size = BufferConverter.ToInt32(buffer, startIndex);
            if (startIndex + size > buffer.Length || size < 13)
            {
                errorMessage = "The buffer does not hold the entry of " + size + " bytes";
                return;
            }
            ID = new byte[buffer[startIndex + 4]];
            Buffer.BlockCopy(buffer, startIndex + 5, ID, 0, ID.Length);
            TargetOffset = BufferConverter.Restore(buffer, startIndex + 5 + ID.Length);
            errorMessage = "";
        }
    }

    /// <summary>
    /// Numbers in stored buffers, little-endian.
    /// </summary>
    public static class BufferConverter
    {
        public static int ToInt32(byte[] buffer, int offset)
        {
            return (int)KeyIndex.ReadLongLittleEndian(buffer, offset, offset + 4);
        }

        public static void Store(int value, byte[] buffer, int offset)
        {
            KeyIndex.WriteLongLittleEndian(buffer, offset, offset + 4, value);
        }

        public static void Store(long value, byte[] buffer, int offset)
        {
            KeyIndex.WriteLongLittleEndian(buffer, offset, offset + 8, value);
        }

        public static long Restore(byte[] buffer, int offset)
        {
            return KeyIndex.ReadLongLittleEndian(buffer, offset, offset + 8);
        }
    }
}
