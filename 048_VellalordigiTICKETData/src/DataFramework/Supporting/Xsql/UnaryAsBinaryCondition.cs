/*
 * Lets a unary null test stand in where a binary condition is expected, by reporting it as an
 * equality or inequality comparison while having no target operand.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
  [XmlAlias("UnaryCondition")]
  internal class UnaryAsBinaryCondition : UnaryCondition, IBinaryCondition
  {
    public UnaryAsBinaryCondition([CanBeNull] IXsqlValue source, UnaryConditionType conditionType)
      : base(source, conditionType)
    { }

    BinaryConditionType IBinaryCondition.ConditionType
    {
      // IsNull reports as Equal, and every other unary type reports as NotEqual.
      get { return ConditionType == UnaryConditionType.IsNull ? BinaryConditionType.Equal : BinaryConditionType.NotEqual; }
    }

    public IXsqlValue Target
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

  }
}
