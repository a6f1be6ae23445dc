namespace PelnoTecWeb { }
