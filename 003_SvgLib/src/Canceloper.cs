/*
 * Keeps an undo and redo history of SVG edits in a temporary binary file. Push writes a
 * CancelOperStruct as a record at the current offset. It first truncates everything after that
 * offset, so records that were undone are discarded. Each record stores its size right after the
 * first magic word and again as a trailer at its end, which lets Undo step backwards from the
 * offset while Redo reads forward from a record's header. The offset field is the one cursor all
 * these methods share; InitCancelOper must run before them, and CleanupCancelOper closes and
 * deletes the file.
 */
using System;
using System.IO;
using System.Collections;

namespace SvgLib
{
	/// <summary>
	/// Holds one edit. A null list is written as a zero count, and on reading a zero count leaves
	/// the list null, so an empty list comes back as null.
	/// </summary>
	public class CancelOperStruct
	{
		//编辑记录数据结构
		public enum _CancelOperType
		{
			/// <summary>
			/// Members are stored in the file as their int value, so reordering them changes how
			/// existing records read back.
			/// </summary>
			_SvgTypeNotDefine,	//没有这种操作
			_SvgDocAdd,
			_SvgDocDelete,
			_SvgEleAdd,
			_SvgEleDelete,
			_SvgEleModify, //node modify
			_SvgEleRubber, //not define
			_SvgEleMerge,              
			_SvgEleCancelMerge, //not define
			_SvgEleTextModify,
			_SvgEleHorizFlip,// not define
			_SvgEleVertFlip // not define
		}

		public _CancelOperType m_type;

		/// <summary>
		/// Document the edit applies to; the constructor starts it at -1.
		/// </summary>
		public int m_nSvgDocIndex;
	
		/// <summary>
		/// The three ID lists must hold boxed ints, because Push unboxes each item with an int
		/// cast; the four XML lists must hold strings, which are written length-prefixed.
		/// </summary>
		public ArrayList m_lstAddSvgElementId;				//与添加节点关联的节点ID
		public ArrayList m_lstDelSvgElementId;				//与删除节点关联的节点ID
		public ArrayList m_lstModSvgElementId;				//与修改节点关联的节点ID
				
		public ArrayList m_lstAddSvgElementXML;				//添加的节点XML列表，与每个添加节点相关联的节点ID及XML
		public ArrayList m_lstDelSvgElementXML;				//与删除节点关联的节点ID及XML
		public ArrayList m_lstSvgElementXML_Mod_Old;		//修改前节点ID及XML
		public ArrayList m_lstSvgElementXML_Mod_Current;	//修改后节点ID及XML

		public CancelOperStruct()
		{
			m_type = _CancelOperType._SvgTypeNotDefine;
			m_nSvgDocIndex = -1;

			m_lstAddSvgElementId = null;
			m_lstDelSvgElementId = null;
			m_lstModSvgElementId = null;

			m_lstAddSvgElementXML = null;
			m_lstDelSvgElementXML = null;
			m_lstSvgElementXML_Mod_Old = null;
		}
	};

	//编辑记录管理者
	public class CancelOperStructManager
	{
		//编辑数据文件魔法字
		static uint m_MagicWord = 0xBCBCBCBC;
		
		//撤销记录文件当前便移
		long	m_OffsetOfCanelOper = 0;
		
		//撤销记录文件
		FileStream m_FileStreamOfCancelOper;

		bool m_bInitialized = false;
		
		//保存数据文件的之前的状态

		public void Push(CancelOperStruct oper)
		{
			// The writer is not disposed, so the shared file stream stays open for later calls.
			var bw = new BinaryWriter(m_FileStreamOfCancelOper);

			//对当前偏移之后的内容截断
			bw.BaseStream.SetLength( m_OffsetOfCanelOper);
			
			//将文件当前指针指向偏移处
			bw.BaseStream.Seek(m_OffsetOfCanelOper, SeekOrigin.Begin);

			//记录数据块起始偏移位置 BlockOffset
			long BlockOffset = bw.BaseStream.Position;

			//写入魔法字
			bw.Write(m_MagicWord);

			//写入当前REC的魔法字 4
			bw.Write(m_MagicWord);

			//写入操作类型 4
			bw.Write( (int)oper.m_type );

			//写入操作文件档编号 4
			bw.Write( oper.m_nSvgDocIndex );

			//写入添加节点的ID列表
			if( oper.m_lstAddSvgElementId==null)
				bw.Write( 0 );
			else
			{ 
				int nLen = oper.m_lstAddSvgElementId.Count;
				bw.Write( nLen );
				for( int i=0; i<nLen ;i++)
				{
					bw.Write((int)oper.m_lstAddSvgElementId[i]);
				}
			}

			//写入删除节点的ID列表
			if( oper.m_lstDelSvgElementId==null)
				bw.Write( 0 );
			else
			{ 
				int nLen = oper.m_lstDelSvgElementId.Count;
				bw.Write( nLen );
				for( int i=0; i<nLen ;i++)
				{
					bw.Write((int)oper.m_lstDelSvgElementId[i]);
				}
			}

			//写入修改节点的ID列表
			if( oper.m_lstModSvgElementId==null)
				bw.Write( 0 );
			else
			{ 
				int nLen = oper.m_lstModSvgElementId.Count;
				bw.Write( nLen );
				for( int i=0; i<nLen ;i++)
				{
					bw.Write((int)oper.m_lstModSvgElementId[i]);
				}
			}
			
			//写入添加节点的ID及XML列表
			if( oper.m_lstAddSvgElementXML==null)
				bw.Write( 0 );
			else
			{ 
				int nLen = oper.m_lstAddSvgElementXML.Count;
				bw.Write( nLen );
				for( int i=0; i<nLen ;i++)
				{
					bw.Write((string)oper.m_lstAddSvgElementXML[i]);
				}
			}

			//写入删除节点的ID及XML列表
			if( oper.m_lstDelSvgElementXML==null)
				bw.Write( 0 );
			else
			{ 
				int nLen = oper.m_lstDelSvgElementXML.Count;
				bw.Write( nLen );
				for( int i=0; i<nLen ;i++)
				{
					bw.Write((string)oper.m_lstDelSvgElementXML[i]);
				}
			}

			//写入修改节点前ID及XML列表
			if( oper.m_lstSvgElementXML_Mod_Old==null)
				bw.Write( 0 );
			else
			{ 
				int nLen = oper.m_lstSvgElementXML_Mod_Old.Count;
				bw.Write( nLen );
				for( int i=0; i<nLen ;i++)
				{
					bw.Write((string)oper.m_lstSvgElementXML_Mod_Old[i]);
				}
			}

			//写入修改节点后ID及XML列表
			if( oper.m_lstSvgElementXML_Mod_Current==null)
				bw.Write( 0 );
			else
			{ 
				int nLen = oper.m_lstSvgElementXML_Mod_Current.Count;
				bw.Write( nLen );
				for( int i=0; i<nLen ;i++)
				{
					bw.Write((string)oper.m_lstSvgElementXML_Mod_Current[i]);
				}
			}

			//记录写入内容之后的偏移位置
			long CurrentOffset = bw.BaseStream.Position;
			//计算数据内容大小
			int nBlockSize = (int)CurrentOffset - (int)BlockOffset;
			
			//写入数据块大小
			bw.Write( nBlockSize );

			// This is the position after the trailer, where the next record starts. For example, a
			// record with one added ID and every other list null has nBlockSize 48: two 4-byte
			// header words, type, doc index, 8 bytes for the ID list and 24 bytes for six zero
			// counts. Its trailer then sits at bytes 48 to 51, and the offset advances by 52.
			CurrentOffset = bw.BaseStream.Position;

			//将指针指向块头部
			bw.BaseStream.Seek(BlockOffset+4, SeekOrigin.Begin);

			//写入数据块大小
			bw.Write( nBlockSize );

			// Moving the cursor past the new record lets Undo find this record's trailer at offset
			// minus 4.
			m_OffsetOfCanelOper = CurrentOffset;
		}
		

		/// <summary>
		/// Reads one record starting at its first magic word and returns its total length, the
		/// block size plus the 4-byte trailer, through size_of_record. The trailer itself is left
		/// unread, and the magic word is read without being compared.
		/// </summary>
		CancelOperStruct ReadCancelOperStruct( BinaryReader br, ref int size_of_record )
		{

			int nLen;
			CancelOperStruct cos = new CancelOperStruct();

			//读入魔法字
			br.ReadUInt32();

			//读入数据块大小
			int nBlockSize = br.ReadInt32();

			//返回记录大小
			size_of_record = nBlockSize + 4;

			//读入操作类型
			cos.m_type = (CancelOperStruct._CancelOperType)br.ReadInt32();

			//读入操作文件档编号
			cos.m_nSvgDocIndex = br.ReadInt32();

			//读入添加节点
			nLen = br.ReadInt32();
			// A zero count leaves the list null, matching how Push writes a null list.
			if( nLen != 0 )
			{
				cos.m_lstAddSvgElementId = new ArrayList(nLen);
				for ( int i=0; i<nLen; i++)
				{
					int id = br.ReadInt32();
					cos.m_lstAddSvgElementId.Add(id);
				}
			}
			
			//读入删除节点
			nLen = br.ReadInt32();
			if( nLen != 0 )
			{
				cos.m_lstDelSvgElementId = new ArrayList(nLen);
				for ( int i=0; i<nLen; i++)
				{
					int id = br.ReadInt32();
					cos.m_lstDelSvgElementId.Add(id);
				}
			}
			
			//读入修改节点
			nLen = br.ReadInt32();
			if( nLen != 0 )
			{
				cos.m_lstModSvgElementId = new ArrayList(nLen);
				for ( int i=0; i<nLen; i++)
				{
					int id = br.ReadInt32();
					cos.m_lstModSvgElementId.Add(id);
				}
			}
			
			//读入添加节点ID及XML
			nLen = br.ReadInt32();
			if( nLen != 0 )
			{
				cos.m_lstAddSvgElementXML = new ArrayList(nLen);
				for ( int i=0; i<nLen; i++)
				{
					String xml = br.ReadString();
					cos.m_lstAddSvgElementXML.Add(xml);
				}
			}

			//读入删除节点ID及XML
			nLen = br.ReadInt32();
			if( nLen != 0 )
			{
				cos.m_lstDelSvgElementXML = new ArrayList(nLen);
				for ( int i=0; i<nLen; i++)
				{
					String xml = br.ReadString();
					cos.m_lstDelSvgElementXML.Add(xml);
				}
			}

			//读入修改节点名
			nLen = br.ReadInt32();
			if( nLen != 0 )
			{
				cos.m_lstSvgElementXML_Mod_Old = new ArrayList(nLen);
				for ( int i=0; i<nLen; i++)
				{
					String xml = br.ReadString();
					cos.m_lstSvgElementXML_Mod_Old.Add(xml);
				}
			}

			nLen = br.ReadInt32();
			if( nLen != 0 )
			{
				cos.m_lstSvgElementXML_Mod_Current = new ArrayList(nLen);
				for ( int i=0; i<nLen; i++)
				{
					String xml = br.ReadString();
					cos.m_lstSvgElementXML_Mod_Current.Add(xml);
				}
			}
			
			return cos;
		}

		//是否撤销记录队尾
		public int IsEndOrStart()
		{
			var fr = new BinaryReader(m_FileStreamOfCancelOper);
			// Returns 1 when the cursor is at the start, which includes an empty history, 3 when
			// records lie after it, and 2 otherwise.
			if( m_OffsetOfCanelOper <= 0)
				return 1;	//位于起始
			
			if( m_OffsetOfCanelOper > 0 && m_OffsetOfCanelOper < fr.BaseStream.Length)
				return 3;	//位于中间

			// The cursor is saved and restored around Redo, so this call leaves the position
			// unchanged.
			long tmp = m_OffsetOfCanelOper;
			Redo();

			m_OffsetOfCanelOper = tmp;

			return 2;	//位于队尾
			
		}

		//获取下一步回退操作								
		public CancelOperStruct Redo()
		{
			var fr = new BinaryReader(m_FileStreamOfCancelOper);
			// At or past the end of the file there is no record left to redo.
			if( m_OffsetOfCanelOper>=fr.BaseStream.Length ) return null;
			
			//将文件指针指向撤销记录初始
			fr.BaseStream.Seek( m_OffsetOfCanelOper, SeekOrigin.Begin);
			

			//读入操作数据结构
			int Offset = 0;
			CancelOperStruct cos =  ReadCancelOperStruct( fr, ref Offset );

			// Steps past the record and its trailer, so repeated Redo calls return records in the
			// order they were pushed.
			m_OffsetOfCanelOper += Offset;

			return cos;
		}
			

		//获取下一步撤销操作
		public CancelOperStruct Undo()
		{
			var br = new BinaryReader(m_FileStreamOfCancelOper);

			//撤销记录文件指针位于初始位置，
			if( m_OffsetOfCanelOper == 0 )  return null;

			//指向上一条记录大小偏移处
			br.BaseStream.Seek(m_OffsetOfCanelOper - 4, SeekOrigin.Begin);

			//读入上一条记录大小
			int record_size = br.ReadInt32();

			//记录大小早记录数据领前4字节
			record_size += 4;

			//文件指针指向上一条记录起始处
			br.BaseStream.Seek(m_OffsetOfCanelOper-record_size, SeekOrigin.Begin);

			//当前指针减去记录大小指向上一条记录起始处
			m_OffsetOfCanelOper -= record_size;

			//读入操作数据结构
			int Offset=0;

			// The cursor is left at the start of the returned record, so a following Redo returns
			// that same record again and a following Push overwrites it. In the earlier example,
			// offset 52 reads size 48 at byte 48, adds 4 and moves the cursor to 0.
			return ReadCancelOperStruct( br, ref Offset);
		}
		
		//清除数据
		public void Cleanup()
		{
			//撤销记录文件当前便移
			m_OffsetOfCanelOper = 0;
		
			//撤销记录文件
			m_FileStreamOfCancelOper.SetLength(m_OffsetOfCanelOper);
		}
		
		//初始化
		public bool InitCancelOper()
		{
			// Repeat calls keep the existing file and its history.
			if( m_bInitialized ) return true;
			// GetTempFileName creates a new empty file, and FileMode.Create opens it for both
			// reading and writing.
			string tmp = Path.GetTempFileName();
			m_FileStreamOfCancelOper = new FileStream(tmp,  FileMode.Create, FileAccess.ReadWrite);
			if( m_FileStreamOfCancelOper == null )	return false;

			m_bInitialized = true;
			return true;
		}

		/// <summary>
		/// Closes and deletes the temporary file and clears the flag, so a later InitCancelOper
		/// starts a new, empty history.
		/// </summary>
		public void CleanupCancelOper()
		{
			m_FileStreamOfCancelOper.Close();
			File.Delete(m_FileStreamOfCancelOper.Name);
			m_OffsetOfCanelOper = 0;
			m_bInitialized = false;
		}

	}

}
