<?xml version="1.0" encoding="utf-8"?>
<!-- Answers a Multiply request with the product of its a and b. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/">
    <MultiplyResponse xmlns="http://mockingbird/calculator">
      <result><xsl:value-of select="//*[local-name()='a'] * //*[local-name()='b']" /></result>
    </MultiplyResponse>
  </xsl:template>
</xsl:stylesheet>
