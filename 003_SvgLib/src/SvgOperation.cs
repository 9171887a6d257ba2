/*
 * Records editing operations on SVG elements for replay, keeping the newest ten in memory and
 * moving older ones into a temporary binary file. SvgOperationManager must be set up with
 * InitReplay first; until then Push returns at once and Tail and Next return null. Push appends to
 * the list and, once the list holds ten, serializes the oldest entry as a record at the end of the
 * file. Next walks every stored operation from oldest to newest, first decoding file records from
 * a read offset and then handing out list entries, and EnumReset rewinds both cursors. Each
 * subclass appends its own fields after the shared record header through its Write and Read
 * overrides.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

using SvgLib.Framework;
using System.Collections;
using System.Drawing;

namespace SvgLib
{
    /// <summary>
    /// Common part of one recorded operation; the manager writes these fields as the record header,
    /// and Push fills in the two GUIDs from the document and the element.
    /// </summary>
    public class SvgOperation
    {
        public SvgOperationManager.OperationType operationtype;
        public Guid guidDoc;
        public SvgDoc svgDoc;
        public Guid guidElement;
        public SvgElement svgElement;
        public bool m_bRefresh;
        public string m_strXML; //the state of the element that is operated,the element should be I or A.
      
        /// <summary>
        /// Takes the document from the element when one is given; ReadOperation passes null, so
        /// replayed operations have only the GUIDs to identify their document and element.
        /// </summary>
        public SvgOperation(SvgOperationManager.OperationType type, SvgElement svgEle)
        {
            operationtype = type;
            svgElement = svgEle;
            if (svgElement != null)
                svgDoc = svgEle.m_doc;
            // Empty rather than null, so Push can test its Length and write a zero count.
            m_strXML = "";
        }
        public SvgOperation()
        {
        }
        /// <summary>
        /// Subclasses override this to append their own fields after the header; the base adds
        /// nothing, so a Delete record is the header alone.
        /// </summary>
        public virtual void Write(BinaryWriter bw)
        {
            return;
        }
        /// <summary>
        /// Must read the same fields, in the same order and types, that the matching Write
        /// produced, because ReadOperation calls it right after decoding the header.
        /// </summary>
        public virtual void Read(BinaryReader br)
        {

        }
    }

    public class SvgOperationManager
    {
        /// <summary>
        /// Stored as an int in every record, so the numbers matter: members count up from SnapShot
        /// at 0 to Flip at 8, and the last three all share -1, which ReadOperation has no case for
        /// and rejects.
        /// </summary>
        public enum OperationType
        {
            OperationType_SnapShot = 0,
            OperationType_Move ,
            OperationType_Stretch,
            OperationType_Rotate,
            OperationType_Create,
            OperationType_Erase,
            OperationType_Delete,
            OperationType_HotpointMove,
            OperationType_Flip,
            OperationType_None = -1,
            OperationType_Undefined = -1,
            OperationType_Data = -1
        };

        /// <summary>
        /// Written twice at the start of each record; Push later overwrites the second copy with
        /// the record length.
        /// </summary>
        static uint m_MagicWord = 0xAABBCCDD;//it is a very important thing formatting the content in the "replay file"

        static int SIZE_OF_LIST = 10; //the size of  undo list,default 10.
        /// <summary>
        /// Holds the newest operations, oldest at index 0; Tail reads only from here.
        /// </summary>
        IList m_lstOperations = new System.Collections.ArrayList();
        public bool m_bReplaying = false; //the state of the IDrawModule,i.e. replay or not.
        /// <summary>
        /// Byte offset just past the last complete record; Push cuts the file here before
        /// appending, and Next treats it as the end of the file part.
        /// </summary>
        long m_OffsetOfReplay = 0; //offset of replay file
        /// <summary>
        /// Read cursor for Next, moved forward by whole record sizes.
        /// </summary>
        long m_CurrentOffset = 0; //current offset of replay file
        /// <summary>
        /// Next's position in the list, used only after the file part is exhausted.
        /// </summary>
        int m_nIndexInList = 0; //current index in list.
        /// <summary>
        /// Shared by writing and reading; each side seeks to its own offset first, so the stream
        /// position means nothing between calls.
        /// </summary>
        FileStream m_FileStreamOfReplay = null;
        public bool m_bInitialized = false;
        /// <summary>
        /// oper.svgElement and oper.svgDoc must be set, or the dereferences below throw
        /// NullReferenceException.
        /// </summary>
        public void Push(SvgOperation oper)
        {
            if (!m_bInitialized)
                return;
            if (!oper.svgElement.m_bSavedXMLIntoReplay) //just save True into XML for the first time
            {
                // Later operations on the same element keep the empty string from the constructor,
                // so only the first record for each element carries its tag XML.
                oper.m_strXML = oper.svgElement.GetTagXml(false);
                oper.svgElement.m_bSavedXMLIntoReplay = true;
            }
            oper.guidDoc = oper.svgDoc.GUID;
            oper.guidElement = oper.svgElement.GUID;
            //if the size of list equals or larger than 10;
            if (m_lstOperations.Count >= SIZE_OF_LIST)
            {
                // The new operation goes in before the oldest leaves: with ten entries, an
                // eleventh push briefly makes eleven, evicts index 0 and leaves ten, and from here
                // oper refers to the evicted operation.
                m_lstOperations.Add(oper);
                oper = (SvgOperation)m_lstOperations[0];
                m_lstOperations.RemoveAt(0);
                //save it into replay file
                BinaryWriter bw = new BinaryWriter(m_FileStreamOfReplay);
                // Cutting the file at the end of the last record drops any bytes past it before
                // the new record is appended.
                bw.BaseStream.SetLength(m_OffsetOfReplay);     //Truncate or stretch the current file to the given length
                bw.BaseStream.Seek(m_OffsetOfReplay, SeekOrigin.Begin);//Set the current position of this stream to the given value.
                long nPositionBegin = bw.BaseStream.Position;
                // Layout: magic, length placeholder, type, document GUID, element GUID, refresh
                // flag, XML count and string, subclass tail, then the length again.
                bw.Write(m_MagicWord);
                bw.Write(m_MagicWord);
                bw.Write((int)oper.operationtype);
                bw.Write(oper.guidDoc.ToByteArray());
                bw.Write(oper.guidElement.ToByteArray());
                bw.Write(oper.m_bRefresh);
                // The int count only signals whether a string follows; ReadString relies on the
                // length prefix that BinaryWriter puts on the string itself.
                if (oper.m_strXML.Length > 0)
                {
                    bw.Write(oper.m_strXML.Length);
                    bw.Write(oper.m_strXML);
                }
                else
                {
                    bw.Write(0);
                }
                oper.Write(bw);

                // Worked size: a Move with no XML has 4+4+4+16+16+1+4 = 49 header bytes plus two
                // 4-byte singles, so nLenRecord is 57 and the record takes 61 bytes with the
                // trailing length.
                long nPositionEnd = bw.BaseStream.Position;
                int nLenRecord = (int)(nPositionEnd - nPositionBegin);
                bw.Write(nLenRecord);
                nPositionEnd = bw.BaseStream.Position;
                // Steps back over the first magic word to replace the placeholder;
                // m_OffsetOfReplay takes the end saved before this seek, because the stream
                // position now sits inside the record.
                bw.BaseStream.Seek(nPositionBegin + 4, SeekOrigin.Begin);
                bw.Write(nLenRecord);
                m_OffsetOfReplay = nPositionEnd;
                return;
            }
            //if the size of list is less than 10.
            m_lstOperations.Add(oper);
        }
        //return the last operation.
        public SvgOperation Tail()
        {
            if (!m_bInitialized)
                return null;
            // Looks only at the in-memory list, never at the file.
            if (m_lstOperations.Count == 0)
                return null;
            return (SvgOperation)m_lstOperations[m_lstOperations.Count - 1];
        }
        /// <summary>
        /// Expects the stream at the start of a record; size_of_record returns the stored length
        /// plus the trailing 4-byte copy, which is exactly the distance to the next record, for
        /// example 57 + 4 = 61.
        /// </summary>
        SvgOperation ReadOperation(BinaryReader br, ref int size_of_record)
        {
            int magic1 = br.ReadInt32();
            int nLenRecord = br.ReadInt32();
            size_of_record = nLenRecord + 4;
            OperationType type = (OperationType)br.ReadInt32();

            SvgOperation operate = null;
            switch (type)
            {
                case OperationType.OperationType_Create:
                    operate = new SvgOperationCreate(type, null);
                    break;
                case OperationType.OperationType_SnapShot:
                    operate = new SvgOperationSnapshot(type, null);
                    break;
                case OperationType.OperationType_Move:
                    operate = new SvgOperationMove(type, null);
                    break;
                case OperationType.OperationType_Rotate:
                    operate = new SvgOperationRotate(type, null);
                    break;
                case OperationType.OperationType_Stretch:
                    operate = new SvgOperationStretch(type, null);
                    break;
                case OperationType.OperationType_Erase:
                    operate = new SvgOperationErase(type, null);
                    break;
                case OperationType.OperationType_Delete:
                    operate = new SvgOperationDelete(type, null);
                    break;
                case OperationType.OperationType_HotpointMove:
                    operate = new SvgOperationHotpointMove(type, null);
                    break;
                case OperationType.OperationType_Flip:
                    operate = new SvgOperationFlip(type, null);
                    break;
                default:
                    break;
            }

            // Any value without a case ends here, including the -1 shared by None, Undefined and
            // Data.
            if (operate == null)
                throw new Exception("Unkown type of SvgOperation!");

            byte[] guid = new byte[16];
            br.Read(guid, 0, 16);
            operate.guidDoc = new Guid(guid);
           
            br.Read(guid, 0, 16);
            operate.guidElement = new Guid(guid);
           
            operate.m_bRefresh = br.ReadBoolean();
            // Mirrors the count written by Push; when it is zero, m_strXML keeps its empty value
            // from the constructor.
            int nLen = br.ReadInt32();
            if (nLen > 0)
            {
               
                operate.m_strXML = br.ReadString();
            }
            
            // The subclass tail comes last, where Push placed it.
            operate.Read(br);
            return operate;
        }
        /// <summary>
        /// Call before a pass of Next; both cursors go back, so enumeration restarts at the oldest
        /// stored operation.
        /// </summary>
        public void EnumReset()
        {
            m_CurrentOffset = 0;
            m_nIndexInList = 0;
        }
        /// <summary>
        /// Order is file records first, then list entries, then null once both are used up.
        /// </summary>
        public SvgOperation Next()
        {
            if (!m_bInitialized)
                return null;
            BinaryReader br = new BinaryReader(m_FileStreamOfReplay);
            // With one 61-byte record stored, the second call finds 61 >= 61 and switches to the
            // list, returning entry 0.
            if (m_CurrentOffset >= m_OffsetOfReplay)
            {
                if (m_nIndexInList < m_lstOperations.Count)
                    return (SvgOperation)m_lstOperations[m_nIndexInList++];
                return null;
            }
            // Seeking on every call keeps reading independent of where Push left the shared
            // stream.
            br.BaseStream.Seek(m_CurrentOffset, SeekOrigin.Begin);
            int nLen = 0;
            SvgOperation oper = ReadOperation(br, ref nLen);
            m_CurrentOffset += nLen;
            return oper;
        }
        /// <summary>
        /// Drops all file records by cutting the file to zero bytes; the list, the read cursor and
        /// the list index stay as they are.
        /// </summary>
        public void Cleanup()
        {
            if (!m_bInitialized)
                return;
            m_OffsetOfReplay = 0;
            m_FileStreamOfReplay.SetLength(m_OffsetOfReplay);
        }
        /// <summary>
        /// Returns true at once when already set up; otherwise opens a new temporary file for
        /// reading and writing, emptied by FileMode.Create, and marks the manager ready.
        /// </summary>
        public bool InitReplay()
        {
            if (m_bInitialized == true)
            {
                return true;
            }
            string strTempFile = System.IO.Path.GetTempFileName();
            m_FileStreamOfReplay = new FileStream(strTempFile, System.IO.FileMode.Create,
                    System.IO.FileAccess.ReadWrite);

            if (m_FileStreamOfReplay == null)
                return false;
            m_bInitialized = true;
            return true;
        }
        /// <summary>
        /// Closes and deletes the replay file; a later InitReplay opens a new one.
        /// </summary>
        public void CleanupCancelOper()
        {
            if (!m_bInitialized)
                return;
            m_FileStreamOfReplay.Close();
            File.Delete(m_FileStreamOfReplay.Name);
            // The in-memory list and both enumeration cursors are not reset here.
            m_OffsetOfReplay = 0;
            m_bInitialized = false;
        }
    }

    /// <summary>
    /// The record tail is the attributes string.
    /// </summary>
    class SvgOperationSnapshot : SvgOperation
    {
        /// <summary>
        /// Written as a length-prefixed BinaryWriter string, so it must be non-null when Push
        /// serializes this operation.
        /// </summary>
        public string m_strAttributes;
        public SvgOperationSnapshot(SvgOperationManager.OperationType type, SvgElement svgEle)
            : base(type, svgEle)
        {

        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write(m_strAttributes);
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            m_strAttributes = br.ReadString();
        }

    }
    /// <summary>
    /// The record tail is the stretch point's X and Y as singles.
    /// </summary>
    class SvgOperationStretch : SvgOperation
    {
        public PointF point;
        public SvgOperationStretch(SvgOperationManager.OperationType type, SvgElement svgEle)
            : base(type, svgEle)
        {
            operationtype = type;
            svgElement = svgEle;
        }

        /// <summary>
        /// The tail is 8 bytes: X, then Y.
        /// </summary>
        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write(point.X);
            bw.Write(point.Y);
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            point.X = br.ReadSingle();
            point.Y = br.ReadSingle();
        }

    }
    /// <summary>
    /// The record tail is XCenter then YCenter as singles, 8 bytes; the properties only wrap the
    /// public fields, which Write and Read use directly.
    /// </summary>
    public class SvgOperationMove : SvgOperation
    {
        public float XCenter0 = 0;
        public float XCenter
        {
            get { return XCenter0; }
            set { 
                XCenter0 = value;
            }
        }
        public float YCenter0 = 0;
        public float YCenter
        {
            get { return YCenter0; }
            set
            {
                YCenter0 = value;
            }
        }
        public SvgOperationMove(SvgOperationManager.OperationType type, SvgElement svgEle)
            : base(type, svgEle)
        {
            operationtype = type;
            svgElement = svgEle;
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write(XCenter0);
            bw.Write(YCenter0);
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            XCenter0 = br.ReadSingle();
            YCenter0 = br.ReadSingle();
        }


    }
    /// <summary>
    /// The record tail is the angle as a single, then the rotated flag.
    /// </summary>
    class SvgOperationRotate : SvgOperation
    {
        bool m_bRotated0;
        public float RotateAngle0 = 0;
        public bool Rotated
        {
            get { return m_bRotated0; }
            set
            {
                m_bRotated0 = value;
            }
        }
        public float RotateAngle {
            get { return RotateAngle0; }
            set {
                 RotateAngle0 = value;
            } 
        }
        public SvgOperationRotate(SvgOperationManager.OperationType type, SvgElement svgEle)
            : base(type, svgEle)
        {
            operationtype = type;
            svgElement = svgEle;
        }

        /// <summary>
        /// The tail is 5 bytes: a 4-byte single, then a 1-byte flag.
        /// </summary>
        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write(RotateAngle0);
            bw.Write(m_bRotated0);
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            RotateAngle0 = br.ReadSingle();
            m_bRotated0 = br.ReadBoolean();
        }
    }
    /// <summary>
    /// The record tail is the first stretch point's X and Y as singles.
    /// </summary>
    class SvgOperationCreate : SvgOperation
    {
        public PointF ptInitStretch;
        public SvgOperationCreate(SvgOperationManager.OperationType type, SvgElement svgEle)
            : base(type, svgEle)
        {

        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write(ptInitStretch.X);
            bw.Write(ptInitStretch.Y);
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            ptInitStretch.X = br.ReadSingle();
            ptInitStretch.Y = br.ReadSingle();
        }
    }

     /// <summary>
     /// The record tail is 12 bytes: the width as an int, then the point's X and Y as singles.
     /// </summary>
     public class SvgOperationErase : SvgOperation
    {
        public int m_nEraserWidth;
        public PointF m_ptEraser;
        public SvgOperationErase(SvgOperationManager.OperationType type, SvgElement svgEle)
            : base(type, svgEle)
        {

        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write(m_nEraserWidth);
            bw.Write(m_ptEraser.X);
            bw.Write(m_ptEraser.Y);
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            m_nEraserWidth = br.ReadInt32();
            m_ptEraser.X = br.ReadSingle();
            m_ptEraser.Y = br.ReadSingle();
        }
    }
    /// <summary>
    /// Has no fields of its own, so its record is the shared header followed directly by the
    /// trailing length.
    /// </summary>
    public class SvgOperationDelete : SvgOperation
    {
        public SvgOperationDelete(SvgOperationManager.OperationType type, SvgElement svgEle)
            : base(type, svgEle)
        {

        }
    }
    /// <summary>
    /// The record tail is 12 bytes: the point index as an int, then X and Y as singles.
    /// </summary>
    public class SvgOperationHotpointMove : SvgOperation
    {
        public int m_nIndexOfPoint;
        public PointF m_ptHotpoint;
        public SvgOperationHotpointMove(SvgOperationManager.OperationType type, SvgElement svgEle)
            : base(type, svgEle)
        {
            operationtype = type;
            svgElement = svgEle;
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write(m_nIndexOfPoint);
            bw.Write(m_ptHotpoint.X);
            bw.Write(m_ptHotpoint.Y);
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            m_nIndexOfPoint = br.ReadInt32();
            m_ptHotpoint.X = br.ReadSingle();
            m_ptHotpoint.Y = br.ReadSingle();
        }


    }
    /// <summary>
    /// The record tail is two 1-byte flags, horizontal first, then vertical.
    /// </summary>
    public class SvgOperationFlip : SvgOperation
    {
        public bool m_bHorizFlipped;
        public bool m_bVertFlipped;
        public SvgOperationFlip(SvgOperationManager.OperationType type, SvgElement svgEle)
            : base(type, svgEle)
        {
            operationtype = type;
            svgElement = svgEle;
        }

        public override void Write(BinaryWriter bw)
        {
            base.Write(bw);
            bw.Write(m_bHorizFlipped);
            bw.Write(m_bVertFlipped);
        }

        public override void Read(BinaryReader br)
        {
            base.Read(br);
            m_bHorizFlipped = br.ReadBoolean();
            m_bVertFlipped = br.ReadBoolean();
        }
    }

}
