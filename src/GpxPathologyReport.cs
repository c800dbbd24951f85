/*
 * Holds one laboratory report: request and report details, free-text head, body and comments, and
 * a list of result lines. Setters store values as given without trimming. The result list is
 * created with the report and exposed only by a getter, so callers add results to it directly.
 */
using System;
using System.Collections.Generic;

namespace Gpx
{
	public class GpxPathologyReport
	{
		private List<GpxPathologyResult> _pathologyResults=new List<GpxPathologyResult>();
		private DateTime? _requestDate;
		private string _requestedBy;
		private string _labName;
		private string _labReference;
		private string _testName;
		/// <summary>
		/// Not nullable, so it holds DateTime.MinValue until assigned, whereas RequestDate stays
		/// null.
		/// </summary>
		private DateTime _reportDate;
		private string _reportHead;
		private string _reportBody;
		private string _comments;

		public GpxPathologyReport()
		{
		}

		public DateTime? RequestDate
		{
			get{return _requestDate;}
			set{_requestDate=value;}
		}

		public string RequestedBy
		{
			get{return _requestedBy;}
			set{_requestedBy=value;}
		}

		public string LabName
		{
			get{return _labName;}
			set{_labName=value;}
		}

		public string LabReference
		{
			get{return _labReference;}
			set{_labReference=value;}
		}

		public string TestName
		{
			get{return _testName;}
			set{_testName=value;}
		}

		public DateTime ReportDate
		{
			get{return _reportDate;}
			set{_reportDate=value;}
		}

		public string ReportHead
		{
			get{return _reportHead;}
			set{_reportHead=value;}
		}

		public string ReportBody
		{
			get{return _reportBody;}
			set{_reportBody=value;}
		}

		public string Comments
		{
			get{return _comments;}
			set{_comments=value;}
		}

		public List<GpxPathologyResult> PathologyResults
		{
			get{return _pathologyResults;}
		}
	}
}
