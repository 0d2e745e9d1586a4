using System;

// ReSharper disable once CheckNamespace

namespace Vellalor.Activity.digiTICKET.Utilities.Annotations
{
    /// <summary>
    /// Kinds of condition an assertion method can check; IS_TRUE is pinned to zero so it is the
    /// default.
    /// </summary>
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE,
        IS_NULL,
        IS_NOT_NULL
    }

    /// <summary>
    /// UpdatedContent includes the ModifyExistingContent bit, so testing for ModifyExistingContent
    /// also matches UpdatedContent.
    /// </summary>
    [Flags]
    public enum CollectionAccessType {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        UpdatedContent = ModifyExistingContent | 4
    }

    [Flags]
    public enum ImplicitUseKindFlags {
        /// <summary>
        /// Default combines the lower three bits and excludes
        /// InstantiatedNoFixedConstructorSignature.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        ///     Only entity marked with attribute considered used
        ///     (for fields it is read-access).
        /// </summary>
        Access = 1,

        /// <summary>
        ///     Indicates implicit assignment to a member
        /// </summary>
        Assign = 2,

        /// <summary>
        ///     Indicates implicit instantiation of a type with fixed constructor signature. That means
        ///     any unused constructor parameters won't be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        ///     Indicates implicit instantiation of a type
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }

    [Flags]
    public enum ImplicitUseTargetFlags {
        /// <summary>
        /// Default targets only the entity itself, not its members.
        /// </summary>
        Default = Itself,

        /// <summary>
        ///     Entity marked with attribute is considered used
        /// </summary>
        Itself = 1,

        /// <summary>
        ///     Members of entity marked with attribute are considered used
        /// </summary>
        Members = 2,

        /// <summary>
        ///     Entity marked with attribute and all its members considered used
        /// </summary>
        WithMembers = Itself | Members
    }
}
