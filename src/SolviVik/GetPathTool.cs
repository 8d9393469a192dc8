/*
 * Unity component that only stores a file path string per instance.
 */
using UnityEngine;

namespace SolviVik
{
	public class GetPathTool : MonoBehaviour 
	{
		public string filePath;
	}
}
