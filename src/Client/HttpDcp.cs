/*
 * Holds the HTTP endpoints of one operation in two lists, one for Get and one for Post. The parser
 * adds each endpoint by its href through AddGet or AddPost, then fills the returned request's
 * constraints and parameters.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANVARIO.Ogc.Ows.Client
{
	/// <summary>
	/// A representation of the HTTP properties in the operations metadata.
	/// </summary>
	public class HttpDcp
	{
		public ReadOnlyCollection<HttpRequest> Gets
		{
			get
			{
				// Wraps the live list rather than copying it, so endpoints added later still show
				// through.
				return new ReadOnlyCollection<HttpRequest>(this._gets);
			}
		}
		private List<HttpRequest> _gets = new List<HttpRequest>();
		
		public ReadOnlyCollection<HttpRequest> Posts
		{
			get
			{
				return new ReadOnlyCollection<HttpRequest>(this._posts);
			}
		}
		private List<HttpRequest> _posts = new List<HttpRequest>();

		/// <summary>
		/// Returns the new request so the caller can go on filling its lists.
		/// </summary>
		internal HttpRequest AddGet(string url)
		{
			HttpRequest request = new HttpRequest();
			request.Url = url;
			this._gets.Add(request);
			return request;
		}
		internal HttpRequest AddPost(string url)
		{
			HttpRequest request = new HttpRequest();
			request.Url = url;
			_posts.Add(request);
			return request;
		}
	}
}
