/*
 * Reads an ID3v2.2, v2.3 or v2.4 tag from the start of an MP3 file and writes an edited tag back.
 * The constructor parses the tag once into rawFrames, which keeps each frame's bytes with its
 * header, and strFrames, which holds decoded text, then copies the text fields the properties
 * expose. Each property setter raises a matching set_ flag, and WriteTag rebuilds only those
 * frames, keeps the other frames byte for byte and appends the picture frame last. It then writes
 * header, frames and audio to a temporary file that replaces the original. The version in tagVer
 * decides frame id length, header size and size encoding in every reader and builder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ID3
{
	public class ID3Tags
	{
		/// <summary>
		/// A frame is read only while more than this many bytes remain. It also serves as the image
		/// data offset in a v2.2 PIC frame with an empty description: 6 header + 1 encoding + 3
		/// format + 1 picture type + 1 terminator.
		/// </summary>
		const int minFrmSize = 12;

		string mp3File;
		string dircName;
		string fileName;
		/// <summary>
		/// Caption for the error message boxes, taken from the executable's file name.
		/// </summary>
		string Title = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

		/// <summary>
		/// Maps each frame id to its whole frame bytes, header included. Only the first frame of
		/// each id is kept, and WriteTag writes these arrays back unchanged unless a field replaced
		/// them.
		/// </summary>
		Dictionary<string, byte[]> rawFrames = new Dictionary<string, byte[]>();
		/// <summary>
		/// Maps frame id to decoded text, filled for every kept frame except the picture frame.
		/// </summary>
		Dictionary<string, string> strFrames = new Dictionary<string, string>();

		string titleName = "";
		string artstName = "";
		string albumName = "";
		string albumAtst = "";
		string composer = "";
		string genreName = "";
		string titleSort = "";
		string artstSort = "";
		string albumSort = "";
		string idString = "";
		string urlString;
		string dateTime = "";
		string yearCode = "";
		/// <summary>
		/// Null when the header matched no known version; WriteTag then switches to noTagVer.
		/// </summary>
		string tagVer;
		string noTagVer = "v2.3";
		/// <summary>
		/// Whole picture frame, held outside rawFrames so WriteTag can append it after all other
		/// frames.
		/// </summary>
		byte[] pictFrame;

		/// <summary>
		/// True while the file has no tag, so WriteTag builds a new header and copies the audio
		/// from offset 0.
		/// </summary>
		bool noTagHdr;
		/// <summary>
		/// Tag size from the header, not counting the 10-byte header itself, so the audio starts at
		/// 10 + orgTagSize.
		/// </summary>
		int orgTagSize;
		int newTagSize;
		/// <summary>
		/// Each set_ flag records that its property was assigned, which is the only way WriteTag
		/// rebuilds that frame.
		/// </summary>
		bool set_tit2;
		bool set_tpe1;
		bool set_talb;
		bool set_tpe2;
		bool set_tcom;
		bool set_tcon;
		bool set_tsot;
		bool set_tsop;
		bool set_tsoa;
		bool set_tgid;
		bool set_wfed;
		bool set_tdrl;
		bool set_tyer;
		bool compilate;
		bool set_tcmp;
		bool podcast;
		bool set_pcst;
		bool hasPict;
		bool setPict;
		string pictType;
		Image pictImage;

		public ID3Tags(string path)
		{
			mp3File = path;
			dircName = Path.GetDirectoryName(mp3File);
			fileName = Path.GetFileName(mp3File);

			// Only the 10-byte tag header is read first; the frame area is read into memory in one
			// block once its size is known.
			FileStream mp3 = new FileStream(mp3File, FileMode.Open, FileAccess.Read, FileShare.Read);
			byte[] headArray = new byte[10];

			mp3.Read(headArray, 0, 10);
			byte[] h5Array = new byte[5];
			Buffer.BlockCopy(headArray, 0, h5Array, 0, 5);
			// The first five header bytes pick tagVer. Any other value leaves the object with no
			// tag, all text fields empty and urlString null.
			switch (BitConverter.ToString(h5Array))
			{
				case "49-44-33-02-00":
					tagVer = "v2.2";
					break;
				case "49-44-33-03-00":
					tagVer = "v2.3";
					break;
				case "49-44-33-03-01":	// Incorrect version, should not exist.
					tagVer = "v2.4";
					break;
				case "49-44-33-04-00":
					tagVer = "v2.4";
					break;
				default:				// "49-44-33-04-01" and undefined or no ID3 tag.
					tagVer = null;
					mp3.Dispose();
					return;
			}
			byte[] t4Array = new byte[4];
			Buffer.BlockCopy(headArray, 6, t4Array, 0, 4);
			// Example: size bytes 00 00 02 01 give 2*128 + 1 = 257 bytes of frames and padding.
			orgTagSize = GetSyncSafeInt(t4Array);
			t4Array = new byte[orgTagSize];
			mp3.Read(t4Array, 0, t4Array.Length);
			mp3.Dispose();
			MemoryStream stream = new MemoryStream(t4Array);

			int size = 0;
			if (tagVer == "v2.2")
			{
				// Trailing padding ends the loop. Bytes that do not look like a frame id are
				// skipped three at a time.
				while (stream.Position + minFrmSize < orgTagSize)
				{
					t4Array = new byte[3];
					stream.Read(t4Array, 0, 3);
					string ident = System.Text.Encoding.ASCII.GetString(t4Array);
					if (Regex.IsMatch(ident, "[A-Z][A-Z][A-Z0-9]"))
					{
						t4Array = new byte[4];
						// The 3-byte big-endian size goes into positions 1 to 3, and the reverse
						// makes it little-endian for BitConverter. For example, bytes 00 01 0F
						// give 0x010F = 271.
						stream.Read(t4Array, 1, 3);
						Array.Reverse(t4Array);
						size = BitConverter.ToInt32(t4Array, 0);
						// A zero size, or one larger than what is left, stops parsing and keeps
						// the frames read so far.
						if (size < 1 || size > stream.Length - stream.Position)
							break;
						// Rewinds over the 6-byte header so the stored array is the complete
						// frame: header plus size bytes of data.
						stream.Seek(-6, SeekOrigin.Current);
						t4Array = new byte[size + 6];
						stream.Read(t4Array, 0, t4Array.Length);

						// GetFramePicture copies the image out of rawFrames, so the frame must be
						// stored before it is called.
						if (!rawFrames.ContainsKey(ident))
						{
							rawFrames[ident] = t4Array;
							if (ident == "PIC")
							{
								// Picture frames with six data bytes or fewer are stored but leave
								// pictImage null.
								if (size >= 6)
									pictImage = GetFramePicture(t4Array, size);
							}
							else
								strFrames[ident] = GetFrameString(t4Array, size);
						}
					}
				}
				stream.Dispose();
				// A missing frame yields an empty string.
				Converter<string, string> getText22 = delegate(string type)
				{
					return strFrames.ContainsKey(type) ? strFrames[type] : "" ; };

				titleName = getText22("TT2");
				artstName = getText22("TP1");
				albumName = getText22("TAL");
				albumAtst = getText22("TP2");
				composer = getText22("TCM");
				genreName = getText22("TCO");
				titleSort = getText22("TST");
				artstSort = getText22("TSP");
				albumSort = getText22("TSA");
				idString = getText22("TID");
				urlString = getText22("WFD");
				dateTime = getText22("TDR");
				// Unlike the v2.3/v2.4 path, the v2.2 year is kept at full length.
				yearCode = getText22("TYE");
				compilate = rawFrames.ContainsKey("TCP");
				podcast = rawFrames.ContainsKey("PCS");
				hasPict = rawFrames.ContainsKey("PIC");
				return;
			}
			// Same scan with 4-byte ids and 10-byte headers; bytes that do not match are skipped
			// four at a time.
			while (stream.Position + minFrmSize < orgTagSize)
			{
				t4Array = new byte[4];
				stream.Read(t4Array, 0, 4);
				string ident = System.Text.Encoding.ASCII.GetString(t4Array);
				if (Regex.IsMatch(ident, "[A-Z][A-Z][A-Z][A-Z0-9]"))
				{
					t4Array = new byte[4];
					stream.Read(t4Array, 0, 4);
					// v2.4 frame sizes are sync-safe, while v2.3 sizes are plain big-endian 32-bit
					// integers.
					if (tagVer == "v2.4")
						size = GetSyncSafeInt(t4Array);
					else
					{
						Array.Reverse(t4Array);
						size = BitConverter.ToInt32(t4Array, 0);
					}
					// The two flag bytes not yet read are subtracted when checking that the frame
					// fits.
					if (size < 1 || size > stream.Length - stream.Position - 2)
						break;
					// Steps back over id and size so the array starts at the frame header; its
					// length is size + 10.
					stream.Seek(-8, SeekOrigin.Current);
					t4Array = new byte[size + 10];
					stream.Read(t4Array, 0, t4Array.Length);

					if (!rawFrames.ContainsKey(ident))
					{
						rawFrames[ident] = t4Array;
						if (ident == "APIC")
						{
							if (size > 10)
								pictImage = GetFramePicture(t4Array, size);
						}
						else
							strFrames[ident] = GetFrameString(t4Array, size);
					}
				}
			}
			stream.Dispose();
			Converter<string, string> getText = delegate(string type)
			{
				return strFrames.ContainsKey(type) ? strFrames[type] : ""; };

			titleName = getText("TIT2");
			artstName = getText("TPE1");
			albumName = getText("TALB");
			albumAtst = getText("TPE2");
			composer = getText("TCOM");
			genreName = getText("TCON");
			titleSort = getText("TSOT");
			artstSort = getText("TSOP");
			albumSort = getText("TSOA");
			idString = getText("TGID");
			urlString = getText("WFED");
			dateTime = getText("TDRL");
			// v2.4 keeps the year in TDRC, which may hold a longer timestamp; only its first four
			// characters are kept.
			yearCode = getText((tagVer == "v2.3") ? "TYER" : "TDRC");
			if (yearCode.Length > 4) yearCode = yearCode.Remove(4);
			compilate = rawFrames.ContainsKey("TCMP");
			podcast = rawFrames.ContainsKey("PCST");
			hasPict = rawFrames.ContainsKey("APIC");
			return;
		}

		#region Getters/Setters

		/// <summary>
		/// Assigning any value, even the current one, marks the frame for rewriting in WriteTag.
		/// </summary>
		public string TitleName
		{
			get { return titleName; }
			set
			{
				titleName = value;
				set_tit2 = true;
			}
		}

		public string ArtistName
		{
			get { return artstName; }
			set
			{
				artstName = value;
				set_tpe1 = true;
			}
		}

		public string AlbumName
		{
			get { return albumName; }
			set
			{
				albumName = value;
				set_talb = true;
			}
		}

		public string AlbumArtist
		{
			get { return albumAtst; }
			set
			{
				albumAtst = value;
				set_tpe2 = true;
			}
		}

		public string Composer
		{
			get { return composer; }
			set
			{
				composer = value;
				set_tcom = true;
			}
		}

		public string GenreName
		{
			get { return genreName; }
			set
			{
				genreName = value;
				set_tcon = true;
			}
		}

		public string TitleSort
		{
			get { return titleSort; }
			set
			{
				titleSort = value;
				set_tsot = true;
			}
		}

		public string ArtistSort
		{
			get { return artstSort; }
			set
			{
				artstSort = value;
				set_tsop = true;
			}
		}

		public string AlbumSort
		{
			get { return albumSort; }
			set
			{
				albumSort = value;
				set_tsoa = true;
			}
		}

		public string IdString
		{
			get { return idString; }
			set
			{
				idString = value;
				set_tgid = true;
			}
		}

		public string UrlString
		{
			get { return urlString; }
			set
			{
				urlString = value;
				set_wfed = true;
			}
		}

		public string DateTime
		{
			get { return dateTime; }
			set
			{
				dateTime = value;
				set_tdrl = true;
			}
		}

		public string YearCode
		{
			get { return yearCode; }
			set
			{
				yearCode = value;
				set_tyer = true;
			}
		}

		public bool Compilation
		{
			get { return compilate; }
			set
			{
				compilate = value;
				set_tcmp = true;
			}
		}

		public bool Podcast
		{
			get { return podcast; }
			set
			{
				podcast = value;
				set_pcst = true;
			}
		}

		/// <summary>
		/// Reflects only whether the file had a picture frame when it was read.
		/// </summary>
		public bool HasPicture { get { return hasPict; } }

		/// <summary>
		/// Together with PictImage and PictType, decides in WriteTag whether the picture frame is
		/// rebuilt, kept or dropped.
		/// </summary>
		public bool SetPicture
		{
			get { return setPict; }
			set { setPict = value; }
		}

		public string PictType
		{
			get { return pictType; }
			set { pictType = value; }
		}

		public Image PictImage
		{
			get { return pictImage; }
			set { pictImage = value; }
		}

		public string TagVersion { get { return tagVer; } }

		/// <summary>
		/// Version used by WriteTag only when the file had no tag.
		/// </summary>
		public string NoTagVersion
		{
			get { return noTagVer; }
			set { noTagVer = value; }
		}

		#endregion

		/// <summary>
		/// After an error box, returns false if writing the temporary file or replacing the
		/// original fails. On success, later calls work against the new tag size.
		/// </summary>
		public bool WriteTag()
		{
			// A file without a tag gets one in noTagVer, and from here on every frame builder uses
			// that version.
			if (tagVer == null)
			{
				tagVer = noTagVer;
				noTagHdr = true;
			}

			Action<string, string, string, string> setTextFrame = delegate(string type22, string type23, string type24, string inString)
			{
				// Picks the frame id for the current version, for example TYER for v2.3 but TDRC
				// for v2.4.
				string type = (tagVer == "v2.2") ? type22 : (tagVer == "v2.3") ? type23 : type24;
				rawFrames[type] = GetUniCodeFrame(type, inString);
			};

			Action<string, string, string, string> setAsciiFrame = delegate(string type22, string type23, string type24, string inString)
			{
				string type = (tagVer == "v2.2") ? type22 : (tagVer == "v2.3") ? type23 : type24;
				rawFrames[type] = GetAsciiFrame(type, inString);
			};

			// Only assigned fields are rebuilt, and the rest stay in rawFrames as read. Text
			// fields are written as Unicode, while id, URL, date, year and the two flags go
			// through GetAsciiFrame.
			if (set_tit2) setTextFrame("TT2", "TIT2", "TIT2", titleName);
			if (set_tpe1) setTextFrame("TP1", "TPE1", "TPE1", artstName);
			if (set_talb) setTextFrame("TAL", "TALB", "TALB", albumName);
			if (set_tpe2) setTextFrame("TP2", "TPE2", "TPE2", albumAtst);
			if (set_tcom) setTextFrame("TCM", "TCOM", "TCOM", composer);
			if (set_tcon) setTextFrame("TCO", "TCON", "TCON", genreName);
			if (set_tsot) setTextFrame("TST", "TSOT", "TSOT", titleSort);
			if (set_tsop) setTextFrame("TSP", "TSOP", "TSOP", artstSort);
			if (set_tsoa) setTextFrame("TSA", "TSOA", "TSOA", albumSort);
			if (set_tgid) setAsciiFrame("TID", "TGID", "TGID", idString);
			if (set_wfed) setAsciiFrame("WFD", "WFED", "WFED", urlString);
			if (set_tdrl) setAsciiFrame("TDR", "TDRL", "TDRL", dateTime);
			if (set_tyer) setAsciiFrame("TYE", "TYER", "TDRC", yearCode);
			// The compilation frame carries "1" and the podcast frame two zero bytes. A false
			// value removes the frame just below, even if it was just set.
			if (set_tcmp) setAsciiFrame("TCP", "TCMP", "TCMP", "1");
			if (set_pcst) setAsciiFrame("PCS", "PCST", "PCST", "\0\0");

			if (!compilate) rawFrames.Remove((tagVer == "v2.2") ? "TCP" : "TCMP");
			if (!podcast) rawFrames.Remove((tagVer == "v2.2") ? "PCS" : "PCST");

			// Only the exact string "JPG" selects JPEG; any other pictType saves the image as PNG.
			if (setPict && pictImage != null)
			{
				MemoryStream memStrm = new MemoryStream();
				if (pictType == "JPG")
					pictImage.Save(memStrm, ImageFormat.Jpeg);
				else
					pictImage.Save(memStrm, ImageFormat.Png);
				byte[] mem = memStrm.ToArray();
				List<byte> main = new List<byte>();
				if (tagVer == "v2.2")
				{
					byte[] tmp = System.Text.Encoding.ASCII.GetBytes("PIC");
					main.AddRange(tmp);
					// PIC size is image + 6: the encoding byte, the 3-byte format and two zero
					// bytes for picture type and empty description. The three low bytes are taken
					// in big-endian order, assuming BitConverter is little-endian.
					tmp = BitConverter.GetBytes(mem.Length + 6);
					byte[] tmp3 = { tmp[2], tmp[1], tmp[0] };
					main.AddRange(tmp3);
					tmp = new byte[1];
					main.AddRange(tmp);
					tmp = System.Text.Encoding.ASCII.GetBytes((pictType == "JPG") ? "JPG" : "PNG");
					main.AddRange(tmp);
					tmp = new byte[2];
					main.AddRange(tmp);
					main.AddRange(mem);
					pictFrame = main.ToArray();

					// The old PIC entry is dropped so only pictFrame is written.
					rawFrames.Remove("PIC");
				}
				else
				{
					byte[] tmp = System.Text.Encoding.ASCII.GetBytes("APIC");
					main.AddRange(tmp);
					// APIC size is image + 14 for JPEG or + 13 for PNG: the encoding byte, the 10-
					// or 9-character MIME type, its terminator, picture type and empty description
					// terminator.
					if (tagVer == "v2.4")
						tmp = GetSyncSafeBytes(mem.Length + ((pictType == "JPG") ? 14 : 13));
					else
					{
						tmp = BitConverter.GetBytes(mem.Length + ((pictType == "JPG") ? 14 : 13));
						Array.Reverse(tmp);
					}
					main.AddRange(tmp);
					// Two flag bytes, then encoding 0.
					tmp = new byte[3];
					main.AddRange(tmp);
					String temp = (pictType == "JPG") ? "image/jpeg" : "image/png";
					tmp = System.Text.Encoding.ASCII.GetBytes(temp);
					main.AddRange(tmp);
					// MIME terminator, picture type 0 and empty description terminator.
					tmp = new byte[3];
					main.AddRange(tmp);
					main.AddRange(mem);
					pictFrame = main.ToArray();

					rawFrames.Remove("APIC");
				}
			}
			else if (hasPict)
			{
				// Keeps the original picture bytes so they move to the end of the tag. With
				// SetPicture true but no image, pictFrame stays unset on a first call and the
				// picture is dropped.
				if (!setPict && pictFrame == null)
					pictFrame = rawFrames[(tagVer == "v2.2") ? "PIC" : "APIC"];
				rawFrames.Remove((tagVer == "v2.2") ? "PIC" : "APIC");
			}
			using (FileStream mp3 = new FileStream(mp3File, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
			{
				byte[] tagArray;
				List<byte> allBytes = new List<byte>();
				// The size starts at 4 for the four zero padding bytes appended after the frames;
				// the 10-byte header is not counted. For example, frames of 40 and 60 bytes plus a
				// 200-byte picture give 304.
				newTagSize = (pictFrame == null) ? 4 : pictFrame.Length + 4;
				foreach (byte[] item in rawFrames.Values)
					newTagSize += item.Length;
				if (noTagHdr)
				{																			//No Tag Version:
					byte[] headArray = { 0x49, 0x44, 0x33, 0x03, 0x00, 0x00 };				//ID3v2.3.0				
					if (noTagVer == "v2.2") headArray[3] = 2;								//ID3v2.2.0
					if (noTagVer == "v2.4") headArray[3] = 4;								//ID3v2.4.0
					allBytes.AddRange(headArray);
				}
				else
				{
					// Reuses the file's own identifier, version and flags bytes; only the size
					// that follows is rewritten.
					tagArray = new byte[6];
					mp3.Read(tagArray, 0, 6);												//For Existing Version:	ID3v2.x.0
					allBytes.AddRange(tagArray);
				}
				allBytes.AddRange(GetSyncSafeBytes(newTagSize));
				foreach (byte[] item in rawFrames.Values)
					allBytes.AddRange(item);
				if (pictFrame != null) allBytes.AddRange(pictFrame);
				tagArray = new byte[4];
				allBytes.AddRange(tagArray);

				// The new file is assembled beside the original as name.tmp, so the original is
				// not changed until it is complete.
				using (FileStream strWriter = File.Open(dircName + "\\" + fileName + ".tmp", FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
				{
					try
					{
						tagArray = allBytes.ToArray();
						strWriter.Write(tagArray, 0, tagArray.Length);
						byte[] dataArray = new byte[16384];
						// Audio starts after the old header and tag, or at 0 for a file that had
						// none.
						mp3.Seek(noTagHdr ? 0 : 10 + orgTagSize, SeekOrigin.Begin);
						int size;
						while ((size = mp3.Read(dataArray, 0, dataArray.Length)) > 0)
							strWriter.Write(dataArray, 0, size);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
			}
			try
			{
				// Carries the creation time over to the replacement file.
				FileInfo old = new FileInfo(mp3File);
				DateTime cTime = old.CreationTime;
				old.Delete();

				FileInfo temp = new FileInfo(dircName + "\\" + fileName + ".tmp");
				temp.MoveTo(mp3File);
				temp.CreationTime = cTime;
				// The next WriteTag seeks past the tag just written and reads its header from the
				// file.
				orgTagSize = newTagSize;
				noTagHdr = false;
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		/// <summary>
		/// The byte after the frame header is the ID3 text encoding, and the remaining size - 1
		/// bytes are the text, so size must be at least 1.
		/// </summary>
		public string GetFrameString(byte[] frameArray, int size)
		{
			byte encode;
			byte[] data = new byte[size - 1];
			string outString = null;

			if (tagVer == "v2.2")
			{
				encode = frameArray[6];
				Buffer.BlockCopy(frameArray, 7, data, 0, data.Length);
			}
			else
			{
				encode = frameArray[10];
				Buffer.BlockCopy(frameArray, 11, data, 0, data.Length);
			}

			switch (encode)
			{
				// UTF-16 with a byte order mark: a leading FE means big-endian, anything else
				// little-endian. The decoded mark is stripped by the final TrimStart.
				case 1:
					outString = ((data.Length > 1 && data[0] == 0xFE) ? System.Text.Encoding.BigEndianUnicode : System.Text.Encoding.Unicode).GetString(data).TrimEnd('\0');
					break;
				case 2:
					outString = System.Text.Encoding.BigEndianUnicode.GetString(data).TrimEnd('\0');
					break;
				case 3:
					outString = System.Text.Encoding.UTF8.GetString(data).TrimEnd('\0');
					break;
				// Encoding 0 and unknown values are read as ISO-8859-1.
				default:
					outString = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(data).TrimEnd('\0');
					break;
			}
			return outString.Trim().TrimStart('\uFEFF');
		}

		/// <summary>
		/// Builds a complete text frame for the current version. In every version the value ends
		/// with a two-byte zero terminator.
		/// </summary>
		public byte[] GetUniCodeFrame(string type, string inString)
		{
			List<byte> frame = new List<byte>();
			byte[] data;

			if (tagVer == "v2.2")
			{
				byte[] main = System.Text.Encoding.ASCII.GetBytes(type);
				frame.AddRange(main);
				byte[] data2 = System.Text.Encoding.Unicode.GetBytes(inString);
				// Size is text + 5: the encoding byte, the FF FE byte order mark and the
				// terminator. "AB" encodes to 4 bytes, giving size 9 and a 15-byte frame.
				main = BitConverter.GetBytes(data2.Length + 5);
				byte[] head = { main[2], main[1], main[0] };
				frame.AddRange(head);
				main = new byte[3] { 0x01, 0xFF, 0xFE };
				frame.AddRange(main);
				data = data2;
			}
			else if (tagVer == "v2.3")
			{
				byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
				frame.AddRange(head);
				byte[] data2 = System.Text.Encoding.Unicode.GetBytes(inString);
				head = BitConverter.GetBytes(data2.Length + 5);
				Array.Reverse(head);
				frame.AddRange(head);
				// Two flag bytes, then encoding 1 and the little-endian byte order mark.
				head = new byte[5] { 0x00, 0x00, 0x01, 0xFF, 0xFE };
				frame.AddRange(head);
				data = data2;
			}
			else
			{
				byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
				frame.AddRange(head);
				byte[] data2 = System.Text.Encoding.UTF8.GetBytes(inString);
				// v2.4 writes UTF-8 (encoding 3) without a byte order mark, so size is text + 1
				// encoding byte + 2 terminator bytes.
				head = GetSyncSafeBytes(data2.Length + 3);
				frame.AddRange(head);
				head = new byte[3] { 0x00, 0x00, 0x03 };
				frame.AddRange(head);
				data = data2;
			}

			frame.AddRange(data);
			byte[] work = new byte[2];
			frame.AddRange(work);
			return frame.ToArray();
		}

		/// <summary>
		/// Builds a frame with encoding 0 and one zero terminator, so size is text + 2. For "1"
		/// that is 3, giving a 9-byte frame in v2.2 and a 13-byte frame in v2.3/v2.4.
		/// </summary>
		public byte[] GetAsciiFrame(string type, string inString)
		{
			List<byte> frame = new List<byte>();
			byte[] data;

			if (tagVer == "v2.2")
			{
				byte[] main = System.Text.Encoding.ASCII.GetBytes(type);
				frame.AddRange(main);
				byte[] data2 = System.Text.Encoding.ASCII.GetBytes(inString);
				main = BitConverter.GetBytes(data2.Length + 2);
				byte[] head = { main[2], main[1], main[0] };
				frame.AddRange(head);
				main = new byte[1] { 0x00 };
				frame.AddRange(main);
				data = data2;
			}
			else
			{
				byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
				frame.AddRange(head);
				byte[] data2 = System.Text.Encoding.ASCII.GetBytes(inString);
				if (tagVer == "v2.4")
					head = GetSyncSafeBytes(data2.Length + 2);
				else
				{
					head = BitConverter.GetBytes(data2.Length + 2);
					Array.Reverse(head);
				}
				frame.AddRange(head);
				// Two flag bytes followed by encoding 0.
				head = new byte[3] { 0x00, 0x00, 0x00 };
				frame.AddRange(head);
				data = data2;
			}
			frame.AddRange(data);
			byte[] work = new byte[1];
			frame.AddRange(work);
			return frame.ToArray();
		}

		/// <summary>
		/// Sets pictType from the frame, stores the decoded image in pictImage and also returns it.
		/// </summary>
		public Image GetFramePicture(byte[] frameArray, int size)
		{
			byte[] work;
			int start = 0;
			MemoryStream memStrm;

			if (tagVer == "v2.2")
			{
				work = new byte[3];
				Buffer.BlockCopy(frameArray, 7, work, 0, work.Length);
				pictType = System.Text.Encoding.ASCII.GetString(work).ToLower();

				// Image data is size - 6 bytes starting at offset 12, which assumes an empty
				// description.
				work = new byte[size - 6];
				Buffer.BlockCopy(rawFrames["PIC"], minFrmSize, work, 0, work.Length);
				memStrm = new MemoryStream(work);
			}
			else
			{
				work = new byte[4];
				// Offset 17 skips the 10-byte header, the encoding byte and "image/", so this
				// reads "jpeg" for image/jpeg or "jpg" plus the terminator for image/jpg.
				Buffer.BlockCopy(frameArray, 17, work, 0, work.Length);
				pictType = System.Text.Encoding.ASCII.GetString(work).ToLower();

				if ((pictType == "jpeg") || (pictType == "jpg\0"))
				{
					// Searches from offset 20 for the FF D8 bytes that start JPEG data; if none is
					// found, start stays 0 and the whole frame is passed on.
					for (int i = 20; i < size; i++)
					{
						if ((frameArray[i] == 0xFF) && (frameArray[i + 1] == 0xD8))
						{
							start = i;
							break;
						}
					}
					// Copies from start to the end of the frame, whose length is size + 10.
					work = new byte[size + 10 - start];
					Buffer.BlockCopy(rawFrames["APIC"], start, work, 0, work.Length);
				}
				else
				{
					// Other types are searched the same way for the eight-byte signature below.
					for (int i = 20; i < size; i++)
					{
						if ((frameArray[i] == 0x89) && (frameArray[i + 1] == 0x50) && (frameArray[i + 2] == 0x4E) && (frameArray[i + 3] == 0x47)
							&& (frameArray[i + 4] == 0x0D) && (frameArray[i + 5] == 0x0A) && (frameArray[i + 6] == 0x1A) && (frameArray[i + 7] == 0x0A))
						{
							start = i;
							break;
						}
					}
					work = new byte[size + 10 - start];
					Buffer.BlockCopy(rawFrames["APIC"], start, work, 0, work.Length);
				}
				memStrm = new MemoryStream(work);
			}
			// memStrm is not disposed because Image.FromStream needs the stream for the lifetime
			// of the image.
			pictImage = Image.FromStream(memStrm);
			return pictImage;
		}

		/// <summary>
		/// Each of the four bytes carries 7 bits, most significant first: 00 00 02 01 gives 2*128 +
		/// 1 = 257.
		/// </summary>
		private int GetSyncSafeInt(byte[] b)
		{
			int sync = (int)(b[0] * Math.Pow(128, 3)) +
					(int)(b[1] * Math.Pow(128, 2)) + (b[2] * 128) + b[3];
			return sync;
		}

		/// <summary>
		/// Inverse of GetSyncSafeInt for values below 128^4 = 268,435,456: 257 becomes 00 00 02 01.
		/// </summary>
		private byte[] GetSyncSafeBytes(int i)
		{
			byte[] b = { (byte)(i / Math.Pow(128, 3)),
						(byte)((i % Math.Pow(128, 3)) / Math.Pow(128, 2)),
						(byte)((i % Math.Pow(128, 2)) / 128),
						(byte)(i % 128) };
			return b;
		}
	}
}
