namespace BelneLia { }
