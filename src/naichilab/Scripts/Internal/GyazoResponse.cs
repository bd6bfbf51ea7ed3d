/*
 * Serializable data holder with five public string fields, holding an id, URLs and a type, for an
 * upload reply.
 */
using System;
using UnityEngine;

namespace naichilab.Scripts.Internal
{
	[Serializable()]
    public sealed class GyazoResponse
	{
		public string image_id;
		public string permalink_url;
		public string thumb_url;
		public string url;
		public string type;
	}
}
