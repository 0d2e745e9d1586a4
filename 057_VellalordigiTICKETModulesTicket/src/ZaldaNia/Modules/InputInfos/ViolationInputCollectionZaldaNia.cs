/*
 * Extends the violation input collection with an ordinance-type choice and four text inputs for
 * attached bond details, each bound to the controller under a control-name constant. The short
 * constructor builds one InputInfo per constant and passes them, in its parameter order, to the
 * full constructor. That constructor rejects nulls and stores the inputs through private setters.
 * AllInputs exposes the base inputs followed by these five, so anything that walks the collection
 * sees them too.
 */
using System;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Modules.Ticket.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.InputInfos
{
  public class ViolationInputCollectionZaldaNia : ViolationInputCollection
  {
    /// <summary>
    /// The bond amounts are held as string inputs, not numeric ones, and this class does no parsing
    /// or validation of them.
    /// </summary>
    public const string ATTACHED_BOND_AMOUNT_INPUT_NAME = "txtAttachedBondAmount";
    public const string ATTACHED_BOND_CARD_NUMBER_INPUT_NAME = "txtAttachedBondCardNumber";
    public const string ATTACHED_BOND_ISSUER_INPUT_NAME = "txtAttachedBondIssuer";
    public const string ATTACHED_DUI_BOND_AMOUNT_INPUT_NAME = "txtAttachedDUIBondAmount";
    public const string ORDINANCE_TYPE_INPUT_NAME = "ddlOrdinanceType";
    private IInputInfo<string> _attachedBondAmount;
    private IInputInfo<string> _attachedBondCardNumber;
    private IInputInfo<string> _attachedBondIssuer;
    private IInputInfo<string> _attachedDuiBondAmount;
    private IInputInfo<bool> _isVerbalWarning;
    private IInputInfo<bool> _isVerbalWrittenWarning;
    private IInputInfo<bool> _isWrittenWarning;
    private IInputInfo<IParameter> _ordinanceType;
    
    protected override System.Collections.Generic.IEnumerable<IInputInfo> AllInputs
    {
      // The base inputs come first, then the four bond inputs, then OrdinanceType. The
      // constructors pass OrdinanceType first, so the two orders differ. A new array is built on
      // each read.
      get { return base.AllInputs.Concat( new IInputInfo[] { AttachedBondAmount, AttachedBondCardNumber, AttachedBondIssuer, AttachedDuiBondAmount, OrdinanceType } ); }
    }

    public IInputInfo<string> AttachedBondAmount
    {
      get => _attachedBondAmount;
      // Assigned only in the full constructor, so the input cannot be swapped after construction.
      private set => _attachedBondAmount = value;
    }

    public IInputInfo<string> AttachedBondCardNumber
    {
      get => _attachedBondCardNumber;
      private set => _attachedBondCardNumber = value;
    }

    public IInputInfo<string> AttachedBondIssuer
    {
      get => _attachedBondIssuer;
      private set => _attachedBondIssuer = value;
    }

    public IInputInfo<string> AttachedDuiBondAmount
    {
      get => _attachedDuiBondAmount;
      private set => _attachedDuiBondAmount = value;
    }

    public IInputInfo<bool> IsVerbalWarning
    {
      get => _isVerbalWarning;
      private set => _isVerbalWarning = value;
    }

    public IInputInfo<bool> IsVerbalWrittenWarning
    {
      get => _isVerbalWrittenWarning;
      private set => _isVerbalWrittenWarning = value;
    }

    public IInputInfo<bool> IsWrittenWarning
    {
      get => _isWrittenWarning;
      private set => _isWrittenWarning = value;
    }

    public IInputInfo<IParameter> OrdinanceType
    {
      get => _ordinanceType;
      private set => _ordinanceType = value;
    }
    
    /// <summary>
    /// OrdinanceType is built as an IParameter input and the other four as string inputs, matching
    /// the types of the properties they are stored in.
    /// </summary>
    public ViolationInputCollectionZaldaNia( [NotNull] IInputElementsController controller )
      : this( controller,
        new InputInfo<IParameter>( controller, ORDINANCE_TYPE_INPUT_NAME ),
        new InputInfo<string>( controller, ATTACHED_BOND_AMOUNT_INPUT_NAME ),
        new InputInfo<string>( controller, ATTACHED_BOND_CARD_NUMBER_INPUT_NAME ),
        new InputInfo<string>( controller, ATTACHED_BOND_ISSUER_INPUT_NAME ),
        new InputInfo<string>( controller, ATTACHED_DUI_BOND_AMOUNT_INPUT_NAME ) )
    {}

    public ViolationInputCollectionZaldaNia( [NotNull] IInputElementsController controller, [NotNull] IInputInfo<IParameter> ordinanceType, [NotNull] IInputInfo<string> attachedBondAmount, [NotNull] IInputInfo<string> attachedBondCardNumber
      , [NotNull] IInputInfo<string> attachedBondIssuer, [NotNull] IInputInfo<string> attachedDuiBondAmount )
    : base( controller )
    {
      // The checks run in parameter order and stop at the first null, so the exception names only
      // that argument. By this point base(controller) has already run.
      if( ordinanceType == null ) throw new ArgumentNullException( "ordinanceType" );
      if( attachedBondAmount == null ) throw new ArgumentNullException( "attachedBondAmount" );
      if( attachedBondCardNumber == null ) throw new ArgumentNullException( "attachedBondCardNumber" );
      if( attachedBondIssuer == null ) throw new ArgumentNullException( "attachedBondIssuer" );
      if( attachedDuiBondAmount == null ) throw new ArgumentNullException( "attachedDuiBondAmount" );

      // Each value goes through its private setter, and within this class only this constructor
      // calls those setters.
      OrdinanceType = ordinanceType;
      AttachedBondAmount = attachedBondAmount;
      AttachedBondCardNumber = attachedBondCardNumber;
      AttachedBondIssuer = attachedBondIssuer;
      AttachedDuiBondAmount = attachedDuiBondAmount;
    }
  }
}
