namespace System.Native {
}
