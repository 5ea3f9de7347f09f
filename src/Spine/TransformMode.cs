namespace Spine {
	/// <summary> Determines how a bone inherits world transforms from its parent bone.</summary>
	[System.Flags]
	public enum TransformMode {
		Normal = 0,
		/// <summary>
		/// 7 is 1|2|4, which contains NoRotationOrReflection and NoScale as well as bit 4, which
		/// has no name.
		/// </summary>
		OnlyTranslation = 7,
		NoRotationOrReflection = 1,
		NoScale = 2,
		/// <summary>
		/// 6 is 2|4, so it contains NoScale, and a bare HasFlag(NoScale) test also matches it.
		/// </summary>
		NoScaleOrReflection = 6
	}
}
