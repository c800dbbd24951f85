/*
 * Holds one attached document with its metadata and raw bytes. Most members are plain storage.
 * DocumentExtension and DocumentSize work out their values when they are not set directly. Clone
 * builds a copy that owns its own byte array, so changing one copy's data leaves the other
 * untouched.
 */
using System;
using System.IO;
using Ers.Util;

namespace Gpx {
	public class GpxDocument
	{
		private string _documentId;
		public string DocumentId { get { return _documentId; } set { _documentId = value; } }

		private DateTime _documentDate;
		public DateTime DocumentDate { get { return _documentDate; } set { _documentDate = value; } }

		private GpxCodedText _documentType;
		public GpxCodedText DocumentType { get { return _documentType; } set { _documentType = value; } }
		
		private string _author;
		public string Author { get { return _author; } set { _author = value; } }

		private string _recipients;
		public string Recipients { get { return _recipients; } set { _recipients = value; } }

		private string _subject;
		public string Subject { get { return _subject; } set { _subject = value; } }

		private string _description;
		public string Description { get { return _description; } set { _description = value; } }

		private string _documentName;
		public string DocumentName { get { return _documentName; } set { _documentName = value; } }

		private string _documentExtension;
		public string DocumentExtension {
			// An extension set explicitly wins; otherwise it is parsed from DocumentName with
			// Path.GetExtension, which keeps the leading dot, so "scan.pdf" gives ".pdf" and
			// "notes" gives an empty string. Only a non-blank parsed result is stored back into
			// the field, so later reads skip the parse while a blank result is parsed again on
			// each read. A parse exception is logged and an empty string is returned.
			get
			{
				string cleanExtension = string.Empty;
				Logger.LogDebug("Retrieving Document Extension for "+_documentName);

				//use ext provided first...
				if (StringUtils.IsNotBlank(_documentExtension))
				{
					cleanExtension = _documentExtension;
				}
				else //if not provided, parse from docname
				{
					if (StringUtils.IsNotBlank(_documentName))
					{
						try
						{
							Logger.LogDebug("Parsing ext from document name: "+_documentName);
							cleanExtension = Path.GetExtension(_documentName);
							if (StringUtils.IsNotBlank(cleanExtension))
							{
								//later callers may fail on blank ext...
								_documentExtension = cleanExtension;
							}
						}
						catch(Exception eExt)
						{
							Logger.LogError("Unable to parse ext for document name: "+_documentName);
							Logger.LogException(eExt);
						}
					}
				}

				Logger.LogDebug("Returning document extension: "+cleanExtension);
				return cleanExtension;
			}
			set { _documentExtension = value; }
		}

		private byte[] _documentData;
		public byte[] DocumentData { get { return _documentData; } set { _documentData = value; } }
		/// <summary>
		/// Checks only for null, so an empty byte array still counts as content.
		/// </summary>
		public bool HasContent { get { return _documentData != null; } }
		
		private int _documentSize;
		public int DocumentSize
		{
			set { _documentSize = value; }
			get
			{
				// Loaded data overrides the stored size: set 500, then load 1200 bytes, and this
				// reports 1200; the stored value shows only while DocumentData is null.
				return _documentData != null ? _documentData.Length : _documentSize;
			}
		}

		private bool _documentCompressed;
		public bool DocumentCompressed
		{
			set { _documentCompressed = value; }
			get { return _documentCompressed; }
		}

		private bool _documentResized;
		public bool DocumentResized
		{
			set { _documentResized = value; }
			get { return _documentResized; }
		}

		private bool _documentFailedResize;
		public bool DocumentFailedResize
		{
			set { _documentFailedResize = value; }
			get { return _documentFailedResize; }
		}
	
		/// <summary>
		/// Copies only the fields assigned below. The explicit extension, the stored size and the
		/// three flags keep their defaults in the copy, so its extension is parsed from the name
		/// again on read.
		/// </summary>
		public GpxDocument Clone()
		{
			GpxDocument doc = new GpxDocument();
			doc.DocumentId = DocumentId;
			doc.Author = Author;
			doc.Description = Description;
			doc.DocumentDate = DocumentDate;
			doc.DocumentName = DocumentName;
			doc.Recipients = Recipients;
			doc.Subject = Subject;
		
			if (DocumentType != null)
				doc.DocumentType = DocumentType.Clone();

			if (DocumentData != null)
				doc.DocumentData = (byte[])DocumentData.Clone();

			return doc;
		}
	}
}
