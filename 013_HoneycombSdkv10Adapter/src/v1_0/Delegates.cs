/*
 * Two delegate types that return object: one takes no argument, the other one object argument.
 */
namespace Honeycomb.Sdk.v1_0
{
    public delegate object ActionWithResult();

    public delegate object ActionWithParameterAndResult(object i_Parameter);
}
