/*
 * Generic pool contract: Borrow hands out an instance of T and Return takes one back.
 */
namespace GameFramework
{
	public interface IPool<T>
	{
		T Borrow();
		
		void Return(T instance);
	}
}
