// Stand-in for the billing plug-in's event object (UnionAssets.FLE.CEvent), beside the delegates in src/UnionAssets.
namespace UnionAssets.FLE
{
	public class CEvent
	{
		public CEvent( string _name, object _data ) { name = _name; data = _data; }

		public string name { get; private set; }
		public object data { get; private set; }
	}
}
