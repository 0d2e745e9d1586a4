/*
 * Delegates for methods that return a value and also give one value back through out or ref, after
 * zero, one or two inputs. Inputs are marked in and the result out, while TRef1 stays invariant
 * because C# allows no variance on by-reference parameters.
 */
namespace Vellalor.digiTICKET.Utilities.Threading
{
  public delegate TOut1 InvokeOut1Delegate<TRef1, out TOut1>(out TRef1 refValue);
  public delegate TOut1 InvokeRef1Delegate<TRef1, out TOut1>(ref TRef1 refValue);

  public delegate TOut1 InvokeVal1Out1Delegate<in TIn1, TRef1, out TOut1>(TIn1 value1, out TRef1 refValue);
  public delegate TOut1 InvokeVal1Ref1Delegate<in TIn1, TRef1, out TOut1>(TIn1 value1, ref TRef1 refValue);

  public delegate TOut1 InvokeVal2Out1Delegate<in TIn1, in TIn2, TRef1, out TOut1>(TIn1 value1, TIn2 value2, out TRef1 refValue);
  public delegate TOut1 InvokeVal2Ref1Delegate<in TIn1, in TIn2, TRef1, out TOut1>(TIn1 value1, TIn2 value2, ref TRef1 refValue);
}
