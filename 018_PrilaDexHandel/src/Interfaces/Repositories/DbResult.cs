/*
 * A generic key and value pair for repository results. Until they are set, both hold the default
 * value of their type.
 */
namespace PrilaDex.Handel.Interfaces.Repositories
{
	public class DbResult<K, V>
	{
		public K Key { get; set; }
		public V Value { get; set; }
		public DbResult(){}
	}
}
