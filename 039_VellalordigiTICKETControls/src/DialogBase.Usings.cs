using Vellalor.digiTICKET.Utilities.Providers;
